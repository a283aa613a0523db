/*
 * Shooting enemy that spreads each burst across several cannon offsets. It follows the base Shoot
 * cycle, but each bullet is placed at the next entry of cannons relative to this object, wrapping
 * back to the first entry after the last.
 */
using Assets.Scripts.GameScripts;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Damage.Enemies
{
    public class MultiCannonShootingEnemy : BaseShootingEnemy
    {
        public Vector2[] cannons;

        protected override IEnumerator Shoot()
        {
            do
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(shootingWaitMin, shootingWaitMax));
                this.OnShot();

                // Reset on every burst, so each burst starts at the first cannon.
                var currentCannon = 0;

                for (int ii = 0; ii < burstSize; ii++)
                {
                    if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                    {
                        if (currentAmmo <= 0)
                        {
                            this.OnWithOutAmmo();
                            yield break;
                        }

                        var bullet = queue.Dequeue();
                        this.currentAmmo--;
                        // Parenting briefly turns the local offset into a world position that
                        // follows this object's rotation and scale. Detaching afterwards leaves
                        // the bullet free in the scene.
                        bullet.transform.parent = this.gameObject.transform;
                        bullet.transform.localPosition = new Vector3(cannons[currentCannon].x,
                            cannons[currentCannon].y);
                        bullet.transform.parent = null;
                        currentCannon++;
                        // cannons needs at least one entry once a bullet fires. For example, three
                        // cannons with burstSize 4 use offsets 0, 1, 2, 0.
                        currentCannon = currentCannon < cannons.Length ? currentCannon : 0;
                        bullet.SetActive(true);
                        this.queue.Enqueue(bullet);
                    }

                    yield return new WaitForSeconds(waitBetweenBullet);
                }

                this.OnAfterShotEvent();
            } while (fire);
        }
    }
}
