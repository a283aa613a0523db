/*
 * Speed booster. On contact with the player's ship it sets the Speed flag in the booster state,
 * raises the global game speed by speedMultiplier and sends speedMultiplerSecondTime with the
 * Speed flag through BoostEvent, then destroys itself. The BoostManager handler is attached in
 * Awake and detached in OnDestroy.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using Assets.Scripts.SpritesHelpers;
using Assets.Scripts.VFX.Explosions;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Boosters
{
    public class Speed : ItemBase, IProbabiltySpawn
    {
        public float speedMultiplier = 0.5f;
        public float speedMultiplerSecondTime = 3;
        public float probability = 35;
        public string identityName = "Speed";
        
        public float Probability => probability;

        public string IdentityName => identityName;

        public event BoostEvent BoostEvent;

        protected override void Awake()
        {
            base.Awake();
            // BoostManager.Instance must already exist when this item wakes.
            this.BoostEvent += BoostManager.Instance.BoostEvent;
        }

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            var userShip = collision.gameObject.GetComponent<UserMainShip>();

            if (userShip == null)
            {
                return;
            }

            // Only the increase is applied here. The event hands the duration and the flag to its
            // listener.
            CurrentGameStatus.Instance.gameBoosterState |= GameBoosterStates.Speed;
            // The increase adds up: with the default 0.5, a speed of 1 becomes 1.5, and a second
            // pickup makes it 2.
            CurrentGameStatus.Instance.currentSpeedGame += this.speedMultiplier;
            // Invoked with no null check, so it depends on the subscription made in Awake.
            this.BoostEvent(this.speedMultiplerSecondTime, GameBoosterStates.Speed);
            this.PlaySound();
            Destroy();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (this.BoostEvent != null)
            {
                this.BoostEvent -= BoostManager.Instance.BoostEvent;
            }
        }
    }
}
