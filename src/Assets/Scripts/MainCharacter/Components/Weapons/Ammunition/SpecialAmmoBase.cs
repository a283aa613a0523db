/*
 * One-shot special burst. Fire calls Recharge(false), then the coroutine fires stats.burstSize
 * pooled bullets, one every burstBulletTime, and finally destroys this object.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components.Weapons.Ammunition
{
    public class SpecialAmmoBase : BaseAmmo<SpecialAmmoStats>
    {
        public Animator cannonAnimator;

        public override void Fire(GameObject[] cannons)
        {
            Recharge(false);
            StartCoroutine(FireCoroutine(cannons));
        }

        public override IEnumerator FireCoroutine(GameObject[] cannons)
        {
            for (int i = 0; i < stats.burstSize; i++)
            {
                GameObject bullet = ammoPool.Dequeue();
                bullet.transform.position = cannons[i % cannons.Length].transform.position;
                bullet.SetActive(true);
                // Re-enqueueing at the back rotates the pool; with 8 shots and 2 cannons the
                // cannons alternate 0, 1, 0, 1.
                ammoPool.Enqueue(bullet);
                yield return new WaitForSeconds(stats.burstBulletTime);
            }

            Destroy(gameObject);
        }
    }
}
