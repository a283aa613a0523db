/*
 * Missile launcher with one slot per racksPosition entry. Recharge creates the missiles and sets
 * status to Armed. Launch then fires them one by one at enemies found at launch time. Status moves
 * from Armed to OnFire to Normal, and Weapon launches only an armed rack.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.ItemsScripts.Damage.Enemies;
using Assets.Scripts.MainCharacter.Components.Weapons.Ammunition;
using Assets.Scripts.MainCharacter.Components.Weapons.Ammunition.Missiles;
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components.Weapons.MissilesRacks
{
    public class StandarMissileRack : MonoBehaviour
    {
        public List<Vector2> racksPosition;
        public Queue<GameObject> missiles;
        public float timeBetweenMissiles = 0.3f;
        public WeaponStatus status = WeaponStatus.Normal;

        public virtual void Recharge(GameObject missileType)
        {
            missiles = new Queue<GameObject>();
            UserMainShip userMain = gameObject.GetComponentInParent<UserMainShip>();
            Transform parentTransform = userMain.transform;
            for (int i = 0; i < racksPosition.Count; i++)
            {
                GameObject missileGameObject = Instantiate(missileType);
                // Missiles are parented to the UserMainShip rather than the rack, so they sit at
                // the slot offsets relative to the ship and follow it until launched.
                missileGameObject.transform.parent = parentTransform;
                missileGameObject.transform.localPosition = racksPosition[i];
                missiles.Enqueue(missileGameObject);
            }
            status = WeaponStatus.Armed;
        }

        public virtual void Launch()
        {
            StartCoroutine(LaunchCoroutine());
        }

        protected virtual IEnumerator LaunchCoroutine()
        {
            BaseShootingEnemy[] enemies = FindObjectsOfType<BaseShootingEnemy>();
            BossBase[] bosses = FindObjectsOfType<BossBase>();

            int i = 0;
            status = WeaponStatus.OnFire;
            // The do-while dequeues before it checks the count, so Launch needs at least one
            // queued missile.
            do
            {
                StandarTargetMissile missile = missiles.Dequeue().GetComponent<StandarTargetMissile>();

                if (bosses != null && i < bosses.Length)
                {
                    missile.SetTarget(bosses[i].transform);
                }

                // Runs after the boss check, so an enemy at the same index overrides the boss.
                // With 1 boss and 2 enemies, both missiles chase enemies. A missile whose index
                // matches neither list gets no target.
                if (enemies != null && i < enemies.Length)
                {
                    missile.SetTarget(enemies[i].transform);
                }

                missile.transform.parent = null;
                missile.PlayEngineAnim();
                missile.GetComponent<TargetMove>().move = true;
                yield return new WaitForSeconds(timeBetweenMissiles);
                i++;
            }
            while (missiles.Count > 0);

            status = WeaponStatus.Normal;
        }
    }
}
