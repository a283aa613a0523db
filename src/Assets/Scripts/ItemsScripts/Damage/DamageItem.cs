/*
 * Contact-damage component. The first time the player's ship touches it during the Start state, it
 * deals damage and disarms until it is enabled again. It then kills the enclosing EnemyBase,
 * passing the ship as sender, or destroys itself when there is none.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.VFX.Explosions;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Damage
{
    public class DamageItem : ItemBase
    {
        private EnemyBase parent;
        public float damage = 5f;
        private bool isActive = true;

        protected override void Awake()
        {
            base.Awake();
            // Searches this object and its parents. A null result makes the item remove itself on
            // a hit.
            this.parent = GetComponentInParent<EnemyBase>();
        }

        public virtual void OnEnable()
        {
            this.isActive = true;
        }

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            if (this.isActive && CurrentGameStatus.Instance.gameState == GameStates.Start)
            {
                UserMainShip userShip = collision.gameObject.GetComponent<UserMainShip>();

                if (userShip == null)
                {
                    return;
                }

                userShip.ReceiveDamage(this.damage);

                // Disarming before the death handling keeps a lingering overlap from hitting
                // twice. OnEnable rearms objects that are reused.
                this.isActive = false;

                if (this.parent != null)
                {
                    this.parent.PlayDead(collision.gameObject);
                }
                else
                {
                    this.Destroy();
                }
            }
        }
    }
}
