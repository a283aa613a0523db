/*
 * Ends a timed booster. Each BoostEvent call stops the pending end, if there is one, and starts a
 * new coroutine. After the given seconds, that coroutine clears the state's bits from the game's
 * booster flags and sets the game speed back to 1. Instance is whichever manager ran Awake last.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GameScripts
{
    public delegate void BoostEvent(float time, GameBoosterStates state);

    public class BoostManager : MonoBehaviour
    {
        public static BoostManager Instance { get; private set; }

        private Coroutine endBoost;

        void Awake()
        {
            Instance = this;
        }

        public void BoostEvent(float time, GameBoosterStates state)
        {
            // A later pickup starts the time again: the speed is back to normal after the last one.
            if (this.endBoost != null)
            {
                StopCoroutine(this.endBoost);
            }
            this.endBoost = StartCoroutine(EndBoost(time, state));
        }

        IEnumerator EndBoost(float time, GameBoosterStates state)
        {
            yield return new WaitForSeconds(time);
            // `&= ~state` clears only the bits in state, so other boosters that are still set stay
            // on.
            CurrentGameStatus.Instance.gameBoosterState &= ~state;
            CurrentGameStatus.Instance.currentSpeedGame = 1f;
        }
    }
}
