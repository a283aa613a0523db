using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GameScripts
{
    public delegate void BoostEvent(float time, GameBoosterStates state);

    public class BoostManager : MonoBehaviour
    {
        public static BoostManager Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void BoostEvent(float time, GameBoosterStates state)
        {
            StartCoroutine(EndBoost(time, state));
        }

        IEnumerator EndBoost(float time, GameBoosterStates state)
        {
            yield return new WaitForSeconds(time);
            CurrentGameStatus.Instance.gameBoosterState &= ~state;
            CurrentGameStatus.Instance.currentSpeedGame = 1f;
        }
    }
}
