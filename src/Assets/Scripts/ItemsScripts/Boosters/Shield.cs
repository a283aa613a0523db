/*
 * Shield pickup weighted for probability spawning. On contact with the player's ship it passes
 * power to the ship's shield, plays its sound and destroys itself. Unlike the ammo boosts, it is
 * consumed without any acceptance check.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Boosters
{
    public class Shield : ItemBase, IProbabiltySpawn
    {
        public float power = 5f;
        public float probability = 30;
        public string identityName = "Shield";

        public float Probability => probability;

        public string IdentityName => identityName;

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            var userShip = collision.gameObject.GetComponent<UserMainShip>();

            // Colliders that are not the player's ship leave the item untouched.
            if(userShip == null)
            {
                return;
            }

            userShip.Shield.SetShieldPower(this.power);
            this.PlaySound();
            Destroy();
        }
    }
}
