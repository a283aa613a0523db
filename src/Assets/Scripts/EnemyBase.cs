/*
 * The base of every enemy: at Awake it finds its Animator (if none is set) and its mover, and it
 * clears isDead whenever it is enabled again. When a Bullet touches a living enemy, the bullet is
 * spent and the enemy dies. A plain bullet kills at once; an explosive one kills a frame later,
 * after the missile's own rules have run. Dying only deactivates the object.
 */
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.ItemsScripts.Damage.Enemies;
using Assets.Scripts.VFX.Explosions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class EnemyBase : MonoBehaviour, IDeadAnimation
    {
        public int score;
        public Animator animator;
        public MoveItemBase moveItemBase;
        /// <summary>
        /// Set by PlayDead and cleared in OnEnable, so a pooled enemy comes back alive; Pilot skips
        /// enemies with it set.
        /// </summary>
        public bool isDead;

        protected virtual void Awake()
        {
            if (this.animator == null)
            {
                this.animator = GetComponent<Animator>();
            }
            this.moveItemBase = GetComponent<MoveItemBase>();
        }

        protected virtual void OnEnable()
        {
            this.isDead = false;
        }

        protected virtual void OnDestroy()
        {
        }

        // Hidden at once: back to its pool, and no longer colliding or found as a living enemy.
        public virtual void PlayDead(GameObject sender)
        {
            this.isDead = true;
            this.Destroy();
        }

        public virtual void Arrival(Dictionary<string, object> parameters)
        {
        }

        public void Destroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            Bullet bullet = collision.gameObject.GetComponent<Bullet>();

            // The isDead check keeps later bullets from being spent on an enemy that is already
            // dead.
            if (bullet != null && !this.isDead)
            {
                bullet.DestroyOnShot();

                if (bullet is IExplosiveItem)
                {
                    // A missile's own rules look for its target alive in this same trigger pass: dead after it.
                    StartCoroutine(this.ShotDown(bullet.gameObject));
                }
                else
                {
                    this.PlayDead(bullet.gameObject);
                }
            }
        }

        private IEnumerator ShotDown(GameObject sender)
        {
            yield return null;

            // Checked again, since the enemy may have died during the one-frame wait.
            if (!this.isDead)
            {
                this.PlayDead(sender);
            }
        }
    }
}
