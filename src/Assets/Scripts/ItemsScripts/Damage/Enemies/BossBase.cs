/*
 * Base for bosses. Subclasses supply Arrival, and death runs the explosion, then the ScoredEnemy
 * death handling, then DeathEvent, in that order.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.VFX.Explosions;
using System;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Damage.Enemies
{
    public abstract class BossBase : ScoredEnemy, IExplosiveItem
    {
        public GameObject explosionPrefab;
        public GameObject ExplosionPrefab => this.explosionPrefab;

        public event EventHandler ArrivalEvent;
        public event EventHandler DeathEvent;

        public abstract void Arrival();

        protected virtual void OnArrival()
        {
            if (ArrivalEvent != null)
            {
                ArrivalEvent(this, new EventArgs());
            }
        }

        protected virtual void OnDeath()
        {
            if (this.DeathEvent != null)
            {
                DeathEvent(this, new EventArgs());
            }
        }

        public override void PlayDead(GameObject sender)
        {
            // The explosion prefab is spawned at the boss's position before any other death
            // handling.
            Explosion();
            base.PlayDead(sender);
            // Raised last, so listeners hear of the death only after the base handling has run.
            OnDeath();
        }

        /// <summary>
        /// Does not call the base trigger handler. Here a bullet is only consumed through
        /// DestroyOnShot, and damage comes from components such as Health.
        /// </summary>
        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            Bullet bullet = collision.gameObject.GetComponent<Bullet>();

            if (bullet != null)
            {
                bullet.DestroyOnShot();
            }
        }

        public void Explosion()
        {
            Instantiate(this.explosionPrefab, this.transform.position, Quaternion.identity);
        }
    }
}
