/*
 * Missile pickup weighted for probability spawning. It goes through PickupMissile rather than the
 * special-ammo path.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Boosters
{
    public class MissileItem : ItemBase, IProbabiltySpawn
    {
        public GameObject missile;
        public float probability = 35;
        public string identityName = "MissileItem";

        public float Probability => probability;

        public string IdentityName => identityName;

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            var userShip = collision.gameObject.GetComponent<UserMainShip>();
            
            if (userShip == null)
            {
                return;
            }

            // Plays its sound and disappears only when the ship takes the missile; a false result
            // keeps the item alive.
            if (userShip.PickupMissile(this.missile))
            {
                this.PlaySound();
                this.Destroy();
            }
        }
    }
}
