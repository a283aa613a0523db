using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GameScripts
{
    public delegate void BoostEvent(float time, GameBoosterStates state);

    public class BoostManager : MonoBehaviour
    {
        private static BoostManager instance;

        public static BoostManager Instance
        {
            get
            {
                // While the scene unloads none is found: the old one stays, so Speed.OnDestroy can unsubscribe.
                if (instance == null && FindObjectOfType<BoostManager>() != null)
                {
                    instance = FindObjectOfType<BoostManager>();
                }
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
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
