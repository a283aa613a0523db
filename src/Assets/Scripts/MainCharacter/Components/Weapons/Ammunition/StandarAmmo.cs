/*
 * Standard burst weapon whose Start replaces stats with fresh StandarStatsAmmo defaults, then
 * calls Recharge(false). Fire is ignored while canFire is false, and the coroutine keeps it false
 * for the whole burst. Six shots 0.1 s apart therefore block a new burst for about 0.6 s.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components.Weapons.Ammunition
{
    public class StandarAmmo : BaseAmmo<StandarStatsAmmo>
    {
        public Animator cannonAnimator;

        private void Start()
        {
            stats = new StandarStatsAmmo();
            Recharge(false);
        }

        public override void Fire(GameObject[] cannons)
        {
            if (stats.canFire)
            {
                StartCoroutine(FireCoroutine(cannons));
            }
        }

        public override IEnumerator FireCoroutine(GameObject[] cannons)
        {
            stats.canFire = false;
            int currentCannon = 0;

            for (int i = 0; i < stats.burstSize; i++)
            {
                GameObject cannon = cannons[currentCannon];
                GameObject bullet = ammoPool.Dequeue();
                bullet.transform.position = cannon.transform.position;

                bullet.SetActive(true);
                ammoPool.Enqueue(bullet);


                currentCannon++;
                // Wraps the cannon index back to 0, so two cannons fire 0, 1, 0, 1.
                currentCannon = currentCannon < cannons.Length ? currentCannon : 0;
                yield return new WaitForSeconds(stats.burstBulletTime);
            }

            stats.canFire = true;
        }
    }
}
