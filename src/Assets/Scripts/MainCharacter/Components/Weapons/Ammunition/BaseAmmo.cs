/*
 * Generic base for weapon ammunition, typed by its settings class. Recharge fills a queue with
 * bulletPoolSize clones of bulletPrefab, but only when no pool exists yet or when forced.
 * Subclasses supply Fire and FireCoroutine for the given cannons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components.Weapons.Ammunition
{
    public abstract class BaseAmmo<T> : MonoBehaviour where T : AmmoStats, new()
    {
        public T stats = new T();
        public WeaponStatus weaponStatus;
        public GameObject bulletPrefab;
        protected Queue<GameObject> ammoPool;

        public void Recharge(bool force)
        {
            if (this.ammoPool == null || force)
            {
                // The prefab is deactivated first because clones copy its active state, so every
                // pooled bullet starts inactive.
                this.bulletPrefab.SetActive(false);
                this.ammoPool = new Queue<GameObject>();

                for (int i = 0; i < this.stats.bulletPoolSize; i++)
                {
                    this.ammoPool.Enqueue(Instantiate(this.bulletPrefab));
                }
            }
        }

        public abstract void Fire(GameObject[] cannons);

        public abstract IEnumerator FireCoroutine(GameObject[] cannons);
    }
}
