/*
 * Spawns periodic waves of objects from the probability pool along one side of the top of the
 * screen. StartWave launches the SpawnWave coroutine and keeps its handle so that StopWave can end
 * it. Each cycle waits a delay taken from LogisticGrowth. While the game is in the Start state,
 * the cycle then places waveSize objects one at a time and flips the side for the next wave.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.Tools;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public class WaveSpawnController : ProbabilitySpawnController
    {
        /// <summary>
        /// Handle of the coroutine from the latest StartWave call, and the only one StopWave stops.
        /// </summary>
        public Coroutine standarWave;

        public float timeBetweenObject = 0.1f;
        public SpawnPositionPositions wavePosition = SpawnPositionPositions.Right;
        public bool changeSizeRamdom = true;
        public float sizeWidth = 0.45f;
        public float minSecondsBetweenWaves = 10f;
        public float maxTimeBetweenWaves = 60f;
        public float timeReductionBetweenWaves = -0.35f;
        public int waveSize = 8;

        public void StartWave()
        {
            standarWave = StartCoroutine(SpawnWave());
        }

        public void StopWave()
        {
            StopCoroutine(standarWave);
        }

        internal virtual IEnumerator SpawnWave()
        {
            // Width of the spawn band: the camera edge doubled and scaled by sizeWidth. For
            // example, MaxX 3 with sizeWidth 0.45 gives 2.7, so the right band runs from 0.3 to 3.
            float maxX = CurrentGameStatus.Instance.MainCameraLimits.MaxX * 2 * sizeWidth;
            float minX = CurrentGameStatus.Instance.MainCameraLimits.MinX * 2 * sizeWidth;
            // Objects start just above the top edge, raised by this controller's own y scale.
            float y = CurrentGameStatus.Instance.MainCameraLimits.MaxY + transform.localScale.y;
            LogisticGrowth growth = new LogisticGrowth(this.maxTimeBetweenWaves,
                this.minSecondsBetweenWaves, this.timeReductionBetweenWaves);

            while (true)
            {
                // The delay also comes before the first wave. GetNext is called once per cycle,
                // even when the wave is then skipped because the game is not in Start.
                yield return new WaitForSeconds(growth.GetNext());

                if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                {
                    for (var ii = 0; ii < this.waveSize; ii++)
                    {
                        GameObject spawnObject = this.GameObjectToSpawn();
                        var x = 0f;

                        // On the left, MinX -3 and minX -2.7 give a range from -3 to -0.3, which
                        // mirrors the right band.
                        if (this.wavePosition == SpawnPositionPositions.Left)
                        {
                            x = UnityEngine.Random.Range(CurrentGameStatus.Instance.MainCameraLimits.MinX,
                                CurrentGameStatus.Instance.MainCameraLimits.MinX - minX);
                        }
                        else
                        {
                            x = UnityEngine.Random.Range(CurrentGameStatus.Instance.MainCameraLimits.MaxX - maxX,
                                CurrentGameStatus.Instance.MainCameraLimits.MaxX);
                        }

                        // Each spawned object must carry a MoveItem. Its speed is re-rolled
                        // between minSpeed and maxSpeed on every reuse.
                        var asteroid = spawnObject.GetComponent<MoveItem>();
                        asteroid.speed = UnityEngine.Random.Range(asteroid.minSpeed, asteroid.maxSpeed);
                        spawnObject.transform.position = new Vector2(x, y);
                        spawnObject.SetActive(true);

                        // The game state is not checked again inside this loop, so a wave that has
                        // started always places all waveSize objects.
                        yield return new WaitForSeconds(this.timeBetweenObject);
                    }

                    // The side alternates only after a wave has actually run.
                    this.wavePosition = this.wavePosition == SpawnPositionPositions.Left ? 
                        SpawnPositionPositions.Right : SpawnPositionPositions.Left;

                }
            }
        }
    }

}
