/*
 * Spawns minions in waves from a pool of maxMinionsOnScene instances. Start clones objects chosen
 * by the base class's weighted pick into queuePool. StartWave runs the loop, which waits the next
 * LogisticGrowth interval and, in the Start state, makes up to maxMinionsOnScene attempts,
 * timeBetweenObject apart. An attempt spawns only while fewer active objects tagged Minion exist
 * than the cap and the dequeued instance is inactive. Each instance goes back to the queue, and
 * the spawn side alternates Left and Right.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using Assets.Scripts.GameScripts.SpawnScripts.Queues;
using Assets.Scripts.Tools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts.Enemies
{
    public class MinionsSpawnController : ProbabilitySpawnController
    {
        Coroutine normalCoroutine;

        public float maxTimeBetweenWaves = 30.0f;
        public float minSecondsBetweenWaves = 5;
        public float timeBetweenObject = 0.3f;
        public float timeReductionBetweenWaves = -0.35f;
        public float maxMinionsOnScene = 3;

        public SpawnPositionPositions spawnPosition = SpawnPositionPositions.Right;

        private Queue<GameObject> queuePool = new Queue<GameObject>();

        protected override void Start()
        {
            base.Start();
            CreatePool();
        }

        protected virtual void CreatePool()
        {
            // maxMinionsOnScene is a float, so the loop runs up to its ceiling, e.g. 2.5 gives 3
            // instances.
            for (int i = 0; i < maxMinionsOnScene; i++)
            {
                var obj = GameObjectToSpawn();
                // The picked base copy is deactivated before cloning, so the new instance starts
                // inactive.
                obj.SetActive(false);

                var queueObject = Instantiate(obj, new Vector2(CurrentGameStatus.Instance.MainCameraLimits.MaxX, CurrentGameStatus.Instance.MainCameraLimits.MaxY + 2f), Quaternion.identity);

                queuePool.Enqueue(queueObject);
            }
        }

        public virtual void StartWave()
        {
            normalCoroutine = StartCoroutine(SpawnWave());
        }

        public virtual void StopWave()
        {
            // This expects StartWave to have run, so that normalCoroutine holds the wave loop.
            StopCoroutine(normalCoroutine);
        }

        internal virtual IEnumerator SpawnWave()
        {
            LogisticGrowth growth = new LogisticGrowth(maxTimeBetweenWaves, minSecondsBetweenWaves, timeReductionBetweenWaves);
            while (true)
            {
                yield return new WaitForSeconds(growth.GetNext());

                if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                {
                    for (int i = 0; i < maxMinionsOnScene; i++)
                    {
                        // Only active GameObjects are found by tag, so inactive pooled minions do
                        // not count toward the cap.
                        if (GameObject.FindGameObjectsWithTag("Minion").Length < maxMinionsOnScene)
                        {
                            var minionObject = queuePool.Dequeue();

                            if (!minionObject.activeSelf)
                            {
                                var parameters = new Dictionary<string, object>();
                                parameters.Add("spawnPosition", this.spawnPosition);
                                minionObject.SetActive(true);
                                minionObject.GetComponent<EnemyBase>().Arrival(parameters);
                                // The side flips only after a real spawn, so consecutive minions
                                // enter from opposite sides.
                                this.spawnPosition = this.spawnPosition == SpawnPositionPositions.Left ? SpawnPositionPositions.Right : SpawnPositionPositions.Left;
                            }
                            // Every dequeued instance is put back, active or not, so the queue
                            // keeps rotating through the whole pool.
                            this.queuePool.Enqueue(minionObject);
                        }
                        // The wait runs even without a spawn, so a wave takes maxMinionsOnScene ×
                        // timeBetweenObject, e.g. 3 × 0.3 = 0.9 s.
                        yield return new WaitForSeconds(timeBetweenObject);
                    }
                }
                else if (CurrentGameStatus.Instance.gameState == GameStates.GameOver)
                {
                    // Breaking out of the loop ends the coroutine. Other states go back to waiting
                    // for the next interval.
                    break;
                }
            }

        }
    }
}
