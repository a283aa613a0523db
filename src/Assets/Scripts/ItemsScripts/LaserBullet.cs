using Assets.Scripts.ItemsScripts.Damage.Enemies;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts
{
    public class LaserBullet : Bullet
    {
        public float damage = 1f;

        // A laser goes through what it hits (so it always does its damage) and leaves the screen.
        public override void DestroyOnShot()
        {
        }

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            Health health = collision.gameObject.GetComponent<Health>();

            if (health != null)
            {
                health.SetDamage(this.damage, gameObject);
            }
        }
    }
}
