/*
 * Hit points with damage feedback. Each bullet that is not a LaserBullet costs one point and
 * flashes the material red for 0.1 seconds. Reaching zero calls PlayDead on the object's
 * IDeadAnimation. Each DamageAnimState fires its animator trigger once when life falls to its
 * percentage. OnEnable resets the animator, flags and colour, while life is set only in Awake or
 * by SetLife.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Damage.Enemies
{
    [System.Serializable]
    public class DamageAnimState
    {
        /// <summary>
        /// Threshold given as a percentage of total life, on a 0 to 100 scale.
        /// </summary>
        public float percentage;
        /// <summary>
        /// Set when the trigger fires so it does not repeat; Health clears it on enable.
        /// </summary>
        public bool Applied { get; set; }
        public string triggerName;

        public virtual void ExecuteAnimation(float currentLife, float life, Animator animator)
        {
            // For example, 7 of 10 life is 70, so a threshold of 70 fires; 7.5 gives 75 and does
            // not.
            if (!Applied && ((currentLife/life)*100) <= this.percentage)
            {
                this.Applied = true;
                animator.SetTrigger(this.triggerName);

            }
        }
    }

    public class Health : MonoBehaviour
    {
        public float currentLife;
        public float totalLife = 10;
        /// <summary>
        /// Its colour is what the hit flash changes, so it must be assigned before Awake.
        /// </summary>
        public Material material;
        public List<DamageAnimState> damageAnimation;
        private Coroutine coroutine;

        protected virtual void Awake()
        {
            material.color = Color.white;
            this.SetLife(this.totalLife);
        }

        void OnEnable()
        {
            gameObject.GetComponent<Animator>().Play("Normal", -1);
            damageAnimation.ForEach(x => x.Applied = false);
            material.color = Color.white;
        }

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.GetComponent<Bullet>() != null &&
                collision.gameObject.GetComponent<LaserBullet>() == null)
            {
                SetDamage(1, collision.gameObject);
            }
        }


        public void SetLife(float life)
        {
            this.currentLife = life;
        }

        public void SetDamage(float damagePoints, GameObject sender)
        {
            currentLife -= damagePoints;

            if (this.currentLife <= 0)
            {
                // Death is signalled through whichever component implements IDeadAnimation on this
                // object. The flash and animation steps below still run afterwards.
                GetComponent<IDeadAnimation>().PlayDead(sender);
            }

            // Only one flash runs at a time. The activeInHierarchy check is needed because a
            // coroutine cannot start on an inactive object.
            if (coroutine == null && gameObject.activeInHierarchy)
            {
                coroutine = StartCoroutine(ReceiveDamage());
            }

            foreach(var damageState in damageAnimation)
            {
                damageState.ExecuteAnimation(this.currentLife, this.totalLife, gameObject.GetComponent<Animator>());
            }
        }

        IEnumerator ReceiveDamage()
        {
            material.color = Color.red;
            yield return new WaitForSeconds(0.1f);
            material.color = Color.white;
            coroutine = null;
        }

        private void OnDisable()
        {
            // Deactivation can stop the flash before it clears the handle, so the handle is
            // cleared here to let the next hit start a new flash.
            coroutine = null;
        }
    }
}
