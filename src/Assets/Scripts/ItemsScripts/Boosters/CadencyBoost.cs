/*
 * Pickup that offers cadencyAmmo to the player's ship through PickupSpecialAmmo on contact.
 * Probability and IdentityName expose it to probability-based spawning.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Boosters
{
    public class CadencyBoost : ItemBase, IProbabiltySpawn
    {
        public GameObject cadencyAmmo;
        public float cadencyDuration = 3f;
        public float probability = 35;
        public string identityName = "CadencyBoost";

        public float Probability => probability;

        public string IdentityName => identityName;

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            var userShip = collision.gameObject.GetComponent<UserMainShip>();

            if (userShip == null)
            {
                return;
            }

            // The sound and removal happen only when the ship accepts the ammo; a refusal leaves
            // the item in play.
            if (userShip.PickupSpecialAmmo(this.cadencyAmmo))
            {
                this.PlaySound();
                this.Destroy();
            }
        }
    }
}
