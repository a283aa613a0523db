/*
 * Tracks shield power and shows the shield sprite only while power is above zero; it starts at 0
 * and hidden. Damage is subtracted and clamped at zero, so power 3 hit by 5 becomes 0 and hides
 * the sprite.
 */
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components
{
    public class Shield
    {
        private SpriteRenderer sprite;
        private float currentPower;

        public Shield(SpriteRenderer sprite)
        {
            this.sprite = sprite;
            this.SetShieldPower(0f);
        }

        public float CurrentPower => currentPower;

        public void SetShieldPower(float power)
        {
            this.currentPower = power;
            this.sprite.enabled = this.currentPower > 0;
        }

        public void ReceiveDamage(float damage)
        {
            this.SetShieldPower(this.currentPower > damage ? this.currentPower - damage : 0f);
        }
    }
}
