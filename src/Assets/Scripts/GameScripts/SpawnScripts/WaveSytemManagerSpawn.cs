/*
 * Runs one level cycle. OnStartWave starts the asteroid, minion and wave spawners, then polls
 * until GameController.timeToStart has advanced by waveDuration. It then stops all three, shows
 * the warning message for alertMessageDuration, notifies the game controller and spawns the boss.
 * Boss deaths reported by BossSpawnController are passed on through this object's BossDeath event.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Enemies;
using Assets.Scripts.SpritesHelpers;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public class WaveSytemManagerSpawn : BaseSpawnController
    {
        #region Needed Fileds
        /// <summary>
        /// Scene objects that hold the sub-controllers. Start fetches components from them, so each
        /// must carry the matching controller type.
        /// </summary>
        public GameObject bossSpawnControllerPrefab;
        public GameObject minionsSpawnControllerPrefab;
        public GameObject asteroidsSpawnControllerPrefab;
        public GameObject waveSpawnControllerPrefab;
        public GameObject warningMessage;

        private BossSpawnController bossSpawnController;
        private MinionsSpawnController minionsSpawnController;
        private AsteroidsSpawnController asteroidsSpawnController;
        private WaveSpawnController waveSpawnController;
        #endregion

        #region Controlled Fields
        public float waveDuration = 185;//Time of the wave
        public float waveBossChecketTime = 5f;
        public float alertMessageDuration = 3f;
        #endregion

        public event EventHandler EndWaveSpawn;
        public event EventHandler BossDeath;

        protected override void Start()
        {
            base.Start();
            // Stays hidden until the boss warning.
            warningMessage.SetActive(false);

            bossSpawnController = bossSpawnControllerPrefab.GetComponent<BossSpawnController>();
            minionsSpawnController = minionsSpawnControllerPrefab.GetComponent<MinionsSpawnController>();
            asteroidsSpawnController = asteroidsSpawnControllerPrefab.GetComponent<AsteroidsSpawnController>();
            waveSpawnController = waveSpawnControllerPrefab.GetComponent<WaveSpawnController>();
            // Subscribed once in Start. The handler passes the boss controller's original sender
            // and arguments on to BossDeath listeners.
            bossSpawnController.BossDeathEvent += BossSpawnController_BossDeathEvent;
        }

        internal void BossSpawnController_BossDeathEvent(object sender, EventArgs e)
        {
            if (this.BossDeath != null)
            {
                this.BossDeath(sender, e);
            }
        }

        /// <summary>
        /// Raises EndWaveSpawn with this object as sender, but only when someone is subscribed.
        /// </summary>
        internal void OnEndWaveSpawn()
        {
            if(this.EndWaveSpawn != null)
            {
                EndWaveSpawn(this, new EventArgs());
            }
        }

        public void OnStartWave()
        {
            StartCoroutine(StartWave());
        }

        internal IEnumerator StartWave()
        {
            asteroidsSpawnController.StartSpawnAsteroids();
            minionsSpawnController.StartWave();
            waveSpawnController.StartWave();
            // Deadline on the timeToStart counter. For example, 20 + 185 = 205, so the loop below
            // ends once the counter reaches 205.
            float spawnBoss = GameController.timeToStart + waveDuration;
            
            do
            {
                // The do-while always waits at least once, and because of the polling interval the
                // boss can appear up to waveBossChecketTime after the deadline.
                yield return new WaitForSeconds(waveBossChecketTime);

            } while (spawnBoss > GameController.timeToStart);

            // All spawners stop before the warning is shown, so no new regular enemies arrive
            // during it.
            waveSpawnController.StopWave();
            asteroidsSpawnController.StopWave();
            minionsSpawnController.StopWave();

            warningMessage.SetActive(true);
            warningMessage.GetComponent<AlphaChangeTime>().StartFade();
            yield return new WaitForSeconds(alertMessageDuration);
            warningMessage.SetActive(false);

            // The game controller is told about the boss before SpawnBoss runs.
            gameController.OnBossSpawn();
            bossSpawnController.SpawnBoss();
        }
    }
}
