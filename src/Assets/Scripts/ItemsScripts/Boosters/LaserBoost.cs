/*
 * Pickup that hands laserAmmo to the player's ship through PickupSpecialAmmo on contact. Its
 * probability and identity name let the probability spawners weigh and identify it.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Boosters
{
    public class LaserBoost : ItemBase, IProbabiltySpawn
    {
        public GameObject laserAmmo;
        public float cadencyDuration = 3f;
        public float probability = 35;
        public string identityName = "LaserBoost";

        public float Probability => probability;

        public string IdentityName => identityName;

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            var userShip = collision.gameObject.GetComponent<UserMainShip>();

            // Only the player's ship reacts; any other collider is ignored.
            if (userShip == null)
            {
                return;
            }

            // When PickupSpecialAmmo returns false, the item stays in the scene and can be
            // collected later.
            if (userShip.PickupSpecialAmmo(this.laserAmmo))
            {
                this.PlaySound();
                this.Destroy();
            }
        }
    }
}
