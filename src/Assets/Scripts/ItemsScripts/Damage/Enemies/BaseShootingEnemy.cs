/*
 * Shooting behaviour built on a queue spawner. StartShooting runs Shoot, which after a random wait
 * fires a burst of burstSize bullets. For each bullet it takes one from the queue, places it at
 * this object, activates it and puts it back at the tail. Ammo starts at size and drops by one per
 * bullet. Running out raises WithoutAmmo and ends the coroutine, and a listener can then Recharge
 * and restart. ShotEvent and AfterShotEvent bracket each burst.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.SpawnScripts.Queues;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Damage.Enemies
{
    public class BaseShootingEnemy : QueueSpawnController
    {
        public float shootingWaitMax = 1.5f;
        public float shootingWaitMin = 0.5f;
        public int burstSize = 1;
        public float waitBetweenBullet = 0.3f;

        /// <summary>
        /// Bullets left before WithoutAmmo is raised; Start and Recharge reset it to size.
        /// </summary>
        protected int currentAmmo;
        /// <summary>
        /// Checked only after a whole burst, so StopShooting lets the current burst and its waits
        /// finish.
        /// </summary>
        protected bool fire = false;

        public event EventHandler WithoutAmmo;
        public event EventHandler ShotEvent;
        public event EventHandler AfterShotEvent;

        protected override void Start()
        {
            base.Start();
            currentAmmo = size;
        }

        public virtual void StartShooting()
        {
            this.fire = true;
            // Calling this while a Shoot coroutine is still running starts a second one alongside
            // it.
            StartCoroutine(Shoot());
        }

        public virtual void StopShooting()
        {
            this.fire = false;
        }

        public virtual void Recharge()
        {
            currentAmmo = size;
        }

        protected virtual IEnumerator Shoot()
        {
            do
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(shootingWaitMin, shootingWaitMax));
                this.OnShot();

                for (int ii = 0; ii < burstSize; ii++)
                {
                    // Outside the Start state the bullet is skipped but the wait still runs, so
                    // ammo is kept and the burst takes as long.
                    if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                    {
                        if (currentAmmo <= 0)
                        {
                            // Leaving mid-burst means AfterShotEvent is not raised for this burst.
                            this.OnWithOutAmmo();
                            yield break;
                        }

                        // The queue works as a ring, so the same bullets are reused in turn.
                        var bullet = queue.Dequeue();
                        this.currentAmmo--;
                        bullet.transform.position = this.gameObject.transform.position;
                        bullet.SetActive(true);
                        this.queue.Enqueue(bullet);
                    }

                    yield return new WaitForSeconds(waitBetweenBullet);
                }

                this.OnAfterShotEvent();
            } while (fire);
        }

        protected void OnWithOutAmmo()
        {
            if (this.WithoutAmmo != null)
            {
                this.WithoutAmmo(this, new EventArgs());
            }
        }

        protected void OnShot()
        {
            if (this.ShotEvent != null)
            {
                this.ShotEvent(this, new EventArgs());
            }
        }

        protected void OnAfterShotEvent()
        {
            if (this.AfterShotEvent != null)
            {
                this.AfterShotEvent(this, new EventArgs());
            }
        }
    }
}
