/*
 * Spawns boost items from the weighted pool at random intervals. Its schedule restarts each time
 * LevelSpawnController raises StartLevelEvent. Each iteration takes the next LogisticGrowth value
 * n, waits a random time between n and 2n, and then spawns in the Start state or ends at GameOver.
 * In any other state, it skips the spawn and draws a new wait.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.Tools;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public class BoostSpawnController : ProbabilitySpawnController
    {
        protected Coroutine coroutineSpawnBoost;

        public float minTimeSpawn = 10f;
        public float maxTimeSpawn = 30f;
        public float timeReductionSpawn = -0.2f;

        protected override void Start()
        {
            base.Start();
            // StartLevelEvent is static, so the subscription outlives this object unless OnDestroy
            // removes it.
            LevelSpawnController.StartLevelEvent += LevelSpawnController_StartLevelEvent;
        }

        private void LevelSpawnController_StartLevelEvent(object sender, System.EventArgs e)
        {
            // Stopping the previous loop keeps one schedule running and restarts the growth
            // sequence from its first value.
            if (coroutineSpawnBoost != null)
            {
                StopCoroutine(coroutineSpawnBoost);
                coroutineSpawnBoost = null;
            }
            coroutineSpawnBoost = StartCoroutine(SpawnBoost());
        }

        IEnumerator SpawnBoost()
        {
            LogisticGrowth growth = new LogisticGrowth(maxTimeSpawn, minTimeSpawn, timeReductionSpawn);
            while (true)
            {
                var nextGrowth = growth.GetNext();
                // For example, n = 20 waits 20 to 40 seconds. The state is checked only after the
                // wait.
                yield return new WaitForSeconds(Random.Range(nextGrowth, nextGrowth*2));

                if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                {
                    var queueGameObject = GameObjectToSpawn();
                    var move = queueGameObject.GetComponent<MoveItem>();
                    move.SetSpeed();
                    queueGameObject.transform.position = GetVectorToSpawn(queueGameObject);
                    queueGameObject.SetActive(true);
                }
                else if (CurrentGameStatus.Instance.gameState == GameStates.GameOver)
                {
                    yield break;
                }
            }
        }

        private void OnDestroy()
        {
            LevelSpawnController.StartLevelEvent -= LevelSpawnController_StartLevelEvent;
        }

    }
}
