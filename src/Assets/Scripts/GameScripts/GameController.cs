/*
 * Resets the run when its Start runs: the static score, the start timer, the game speed and the
 * booster flags. It then puts the game in the Start state and starts the level one frame later.
 * Update adds the frame time to timeToStart only while the state is Start. OnChangeGameState
 * stores the new state and calls the static subscribers. On GameOver it also hands the score to
 * GameData and saves. OnBossSpawn raises BossSpawnEvent for subscribers of this instance.
 */
using Assets.Scripts.GameScripts.SpawnScripts;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GameScripts
{
    public class GameController : MonoBehaviour
    {
        public delegate void ChangeGameState();

        public static float score;
        public static float timeToStart;
        public static event ChangeGameState OnChangeGameStateHandler;

        public event EventHandler BossSpawnEvent;

        void Start()
        {
            score = 0;
            timeToStart = 0;
            CurrentGameStatus.Instance.currentSpeedGame = 1f;
            CurrentGameStatus.Instance.gameBoosterState = GameBoosterStates.None;
            OnChangeGameState(GameStates.Start);
            StartCoroutine(StartLevel());
        }

        void Update()
        {
            if (CurrentGameStatus.Instance.gameState == GameStates.Start)
            {
                timeToStart += Time.deltaTime;
            }
        }

        // A frame later, so that every wave system has run its own Start.
        IEnumerator StartLevel()
        {
            yield return null;
            FindObjectOfType<LevelSpawnController>().StartLevel();
        }

        public static void OnChangeGameState(GameStates state)
        {
            CurrentGameStatus.Instance.gameState = state;

            if (OnChangeGameStateHandler != null)
            {
                OnChangeGameStateHandler();
            }

            if (state == GameStates.GameOver)
            {
                // The cast truncates the float score, so 1234.9 is stored as 1234. It is set
                // before Save so that the saved data includes it.
                GameData.SetHighScore((int)score);
                GameData.Save();
            }
        }

        public void OnChangeGameState_Event(GameStates state)
        {
            OnChangeGameState(state);
        }

        public void OnBossSpawn()
        {
            if (this.BossSpawnEvent != null)
            {
                this.BossSpawnEvent(this, new EventArgs());
            }
        }
    }
}
