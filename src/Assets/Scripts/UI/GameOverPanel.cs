/*
 * Game-over score screen. Awake subscribes ShowPanel to GameController's state-change event and
 * hides the panel. On GameOver the panel shows the best score, appears, and counts the final score
 * up along a logistic curve, with gameOverStatus marking the phase. OnDestroy unsubscribes.
 */
using System;
using Assets.Scripts.GameScripts;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Assets.Scripts.Tools;

namespace Assets.Scripts.UI
{

    public class GameOverPanel : MonoBehaviour
    {
        public Text txtGameScoreValue;
        public Text txtLastHighScoreValue;

        public Image imgHighScore;

        public float waitCountScore = 2f;

        public GameOverPanelStatus gameOverStatus = GameOverPanelStatus.None;

        private void Awake()
        {
            GameController.OnChangeGameStateHandler += ShowPanel;
            gameObject.SetActive(false);
        }

        public void ShowPanel()
        {
            if (CurrentGameStatus.Instance.gameState == GameStates.GameOver)
            {
                // Shows the larger of this run's score and the stored high score.
                txtLastHighScoreValue.text = GameController.score > GameData.HighScore ? Convert.ToInt32(GameController.score).ToString() : GameData.HighScore.ToString();
                // Activated before StartCoroutine, because a coroutine cannot start on an inactive
                // object.
                gameObject.SetActive(true);
                StartCoroutine(GameScoreCount());
            }
        }

        private IEnumerator GameScoreCount()
        {
            gameOverStatus = GameOverPanelStatus.InCountScore;
            int score = Convert.ToInt32(GameController.score);
            LogisticGrowth growth = new LogisticGrowth(1f, score);
            do
            {
                txtGameScoreValue.text = Convert.ToInt32(growth.GetNext()).ToString();

                if (score > GameData.HighScore)
                {
                    imgHighScore.gameObject.SetActive(true);
                    txtGameScoreValue.color = Color.green;
                }

                // Real-time waits keep counting even if the time scale is 0. The loop ends once
                // the curve reaches the score; with a score of 0 it ends after one step.
                yield return new WaitForSecondsRealtime(waitCountScore);
            }
            while (growth.CurrentValue < score);

            gameOverStatus = GameOverPanelStatus.InCountHighScore;
        }

        private void OnDestroy()
        {
            GameController.OnChangeGameStateHandler -= ShowPanel;
        }
    }
}
