/*
 * Spawns asteroids from the base class's weighted pool on two schedules. StartSpawnAsteroids runs
 * the normal loop, which waits GetNext values from a LogisticGrowth built from maxTimeToSpawn,
 * minTimeToSpawn and difficultyIncrease. The game controller's BossSpawnEvent stops that loop and
 * starts one with a fixed wait of spawnTimeOnBossSpawn. Both loops spawn only in the Start state,
 * otherwise wait a frame, and end at GameOver. Each spawn takes an inactive pooled copy, resets
 * its speed, places it above the screen and activates it.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public class AsteroidsSpawnController : ProbabilitySpawnController
    {
        Coroutine normalCoroutine;
        Coroutine bossCoroutine;

        public float minTimeToSpawn = 0.4f;
        public float maxTimeToSpawn = 3f;
        public float difficultyIncrease = -0.2f;
        public float spawnTimeOnBossSpawn = 1.0f;

        protected override void Start()
        {
            base.Start();
            // gameController comes from base.Start, so gameControllerObject must be assigned for
            // this subscription.
            this.gameController.BossSpawnEvent += GameController_BossSpawnEvent;
        }

        protected virtual void GameController_BossSpawnEvent(object sender, EventArgs e)
        {
            BossSpawn();
        }

        protected virtual void BossSpawn()
        {
            // This expects StartSpawnAsteroids to have run, so that normalCoroutine holds the
            // normal loop.
            StopCoroutine(normalCoroutine);
            bossCoroutine = StartCoroutine(SpawnOnBoss());
        }

        public void StartSpawnAsteroids()
        {
            normalCoroutine = StartCoroutine(SpawnAsteroid());
        }

        /// <summary>
        /// StopWave stops only the normal loop. The boss loop keeps running until GameOver.
        /// </summary>
        public virtual void StopWave()
        {
            StopCoroutine(normalCoroutine);
        }

        internal IEnumerator SpawnOnBoss()
        {

            while (true)
            {
                if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                {
                    SpawnAsteroids();
                    yield return new WaitForSeconds(spawnTimeOnBossSpawn);
                }
                else if (CurrentGameStatus.Instance.gameState == GameStates.GameOver)
                {
                    yield break;
                }
                // In states other than Start or GameOver, this waits one frame before checking
                // again. After a spawn, it adds one more frame to the wait.
                yield return null;
            }
        }

        internal IEnumerator SpawnAsteroid()
        {
            // Each loop start builds a fresh growth, so the sequence of waits begins again from
            // its first value.
            LogisticGrowth growth = new LogisticGrowth(maxTimeToSpawn, minTimeToSpawn, difficultyIncrease);
            while (true)
            {
                if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                {
                    SpawnAsteroids();
                    yield return new WaitForSeconds(growth.GetNext());
                }
                else if (CurrentGameStatus.Instance.gameState == GameStates.GameOver)
                {
                    yield break;
                }
                yield return null;
            }
        }

        private void SpawnAsteroids()
        {
            var queueGameObject = GameObjectToSpawn();
            var move = queueGameObject.GetComponent<MoveItem>();
            move.SetSpeed();
            // The pooled copy is moved before SetActive so it never appears at its old position.
            queueGameObject.transform.position = GetVectorToSpawn(queueGameObject);
            queueGameObject.SetActive(true);
        }

        protected virtual void OnDestroy()
        {
            // Unsubscribing keeps the game controller from calling into a destroyed component.
            this.gameController.BossSpawnEvent -= GameController_BossSpawnEvent;
        }

    }
}
