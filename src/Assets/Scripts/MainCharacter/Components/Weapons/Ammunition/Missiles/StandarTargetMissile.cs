/*
 * Homing missile that hands its target to a TargetMove component and explodes on impact. Launching
 * code calls SetTarget and PlayEngineAnim. OnTriggerEnter2D decides whether a collision detonates
 * it, and Destroy spawns explosionPrefab before the base Bullet teardown. The enemy field,
 * overwritten on every trigger, decides where the blast appears.
 */
using Assets.Scripts.GameScripts.Sounds;
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.ItemsScripts.Damage.Enemies;
using Assets.Scripts.VFX.Explosions;
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components.Weapons.Ammunition.Missiles
{
    public class StandarTargetMissile : Bullet, IExplosiveItem
    {
        Transform target;
        EnemyBase enemy;
        int currentImpacts;

        public int resistanceImpacts = 2;

        #region IExplosiveItem
        public GameObject explosionPrefab;
        public GameObject ExplosionPrefab => explosionPrefab;
        public void SetTarget(Transform target)
        {
            this.target = target;
            GetComponent<TargetMove>().SetTarget(target);
        }
        /// <summary>
        /// While the target is alive, only a collider whose child BaseShootingEnemy has that same
        /// transform detonates the missile, and other enemies are flown through. Once the target is
        /// gone or inactive, every hit on a living EnemyBase counts, so with resistanceImpacts 2
        /// the second such hit detonates it.
        /// </summary>
        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            enemy = collision.gameObject.GetComponent<EnemyBase>();
            BaseShootingEnemy shootingEnemy = collision.gameObject.GetComponentInChildren<BaseShootingEnemy>();

            if (target == null || !target.gameObject.activeInHierarchy)
            {
                if (enemy == null || enemy.isDead)
                {
                    return;
                }
                currentImpacts++;
                if (currentImpacts >= resistanceImpacts)
                {
                    Destroy();
                }
            }
            else if (shootingEnemy != null && target.GetInstanceID() == shootingEnemy.transform.GetInstanceID())
            {
                Destroy();
            }
        }

        public override void Destroy()
        {
            Explosion();
            base.Destroy();
        }

        public void Explosion()
        {
            // Falls back to the missile's own position when the last collider had no EnemyBase.
            Explosion(enemy == null ? transform.position : enemy.transform.position);
        }

        public void Explosion(Vector2 position)
        {
            Instantiate(explosionPrefab, position, Quaternion.identity);
        }
        #endregion

        #region Anim methods
        public void PlayEngineAnim()
        {
            SoundsController.Instance.PlayClipEvent(this);
            gameObject.GetComponent<Animator>().SetTrigger("EngineOn");
        }
        #endregion
    }
}
