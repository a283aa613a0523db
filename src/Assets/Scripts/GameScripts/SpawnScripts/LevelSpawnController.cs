/*
 * Runs a level as a sequence of wave objects in items, each carrying a WaveSytemManagerSpawn.
 * StartLevel resets the counters and starts the first wave, which raises the static
 * StartLevelEvent, subscribes to the wave's BossDeath, activates the wave and calls OnStartWave.
 * When that boss dies, it advances the index, calls PlayDead on every EnemyBase, detaches from and
 * hides the wave, shows the wave panel for timeBetweenWaves seconds and starts the next wave. Past
 * the end it wraps to the first wave when loop is set; otherwise StartNextWave ends the game. Each
 * game state change saves and shows the wave count and best.
 */
using Assets.Scripts.Tools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public class LevelSpawnController : BaseSpawnController
    {
        /// <summary>
        /// completedWaves is static, so other code can read it, and StartLevel resets it to zero.
        /// </summary>
        public static int completedWaves = 0;

        public List<GameObject> items;
        public int timeBetweenWaves = 3;
        public bool loop = true;

        public Text txtCountWaves;
        public Text txtTopCountWaves;
        public Text txtCurrentWaves;
        public GameObject wavesMessagePanel;

        private int current = 0;
        private WaveSytemManagerSpawn currentStartWave;

        public static event System.EventHandler StartLevelEvent;


        protected override void Start()
        {
            base.Start();

            wavesMessagePanel.SetActive(false);
            GameController.OnChangeGameStateHandler += GameController_OnChangeGameStateHandler;
        }

        public void StartLevel()
        {
            completedWaves = 0;
            current = 0;
            StartNextWave();
        }

        protected virtual void StartNextWave()
        {
            // With loop set this is reached only for an empty list. Otherwise, for example with 3
            // items, current = 3 after the third boss triggers GameOver.
            if (current >= items.Count)
            {
                gameController.OnChangeGameState_Event(GameStates.GameOver);
                return;
            }
            StartLevelEvent?.Invoke(this, new System.EventArgs());
            currentStartWave = items[current].GetComponent<WaveSytemManagerSpawn>();
            currentStartWave.BossDeath += StartWave_BossDeath;
            currentStartWave.gameObject.SetActive(true);
            currentStartWave.OnStartWave();
        }

        private void StartWave_BossDeath(object sender, System.EventArgs e)
        {
            current++;
            completedWaves++;
            DeletesAllEnemies();
            // Unsubscribing before hiding keeps a wave that is reused after wrapping from calling
            // this handler twice.
            currentStartWave.BossDeath -= StartWave_BossDeath;
            currentStartWave.gameObject.SetActive(false);
            StartCoroutine(StartingNewWave());
        }

        IEnumerator StartingNewWave()
        {
            txtCurrentWaves.text = completedWaves.ToString();
            wavesMessagePanel.SetActive(true);
            // The best count is saved as soon as a wave is finished, not only at game end.
            GameData.SetTopWaves(completedWaves);

            // Wrapping happens before the pause, so StartNextWave sees a valid index.
            if (loop && current >= items.Count)
                current = 0;

            yield return new WaitForSeconds(timeBetweenWaves);
            wavesMessagePanel.SetActive(false);
            StartNextWave();
        }

        private void DeletesAllEnemies()
        {
            var minions = FindObjectsOfType<EnemyBase>();
            foreach (var item in minions)
            {
                item.PlayDead(gameObject);
            }
        }

        /// <summary>
        /// This runs on each raise of OnChangeGameStateHandler, refreshing the result texts from
        /// the saved best.
        /// </summary>
        private void GameController_OnChangeGameStateHandler()
        {
            GameData.SetTopWaves(completedWaves);
            txtCountWaves.text = completedWaves.ToString();
            txtTopCountWaves.text = GameData.TopWaves.ToString();
        }

        private void OnDestroy()
        {
            GameController.OnChangeGameStateHandler -= GameController_OnChangeGameStateHandler;
        }
    }
}
