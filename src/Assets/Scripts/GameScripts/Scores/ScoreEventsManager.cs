/*
 * Collects points in a pool and, once the pool has reached maxScoreInPool, pays them into
 * GameController.score while a panel counts up. SetScore always adds to currentPool. If a payout
 * is allowed and the pool was already at the threshold before the add, it closes payouts and
 * starts the coroutine with the whole pool. The coroutine raises GameController.score at once,
 * animates the panel, waits, subtracts only the paid amount and reopens payouts. Instance finds an
 * existing component or creates one on a new GameObject.
 */
using Assets.Scripts.Tools;
using Assets.Scripts.UI;
using System;
using System.Collections;
using System.Collections.Generic;
namespace Assets.Scripts.GameScripts.Scores
{
    using UnityEngine;

    public class ScoreEventsManager : MonoBehaviour
    {
        private static ScoreEventsManager instance;
        private bool canSetScore = true;
        public int maxScoreInPool = 50;
        public float wiatAfterHidden = 2;
        public float power = -0.05f;
        public int currentPool = 0;
        
        public GameObject pnlScoreAsteroids;

        public static ScoreEventsManager Instance
        {
            get
            {
                // Instance is looked up lazily, first in the scene, and only created when none
                // exists.
                if (instance == null)
                {
                    instance = FindObjectOfType<ScoreEventsManager>();
                    if (instance == null)
                    {
                        var instanceObject = new GameObject("ScoreEventsManager");
                        instance = instanceObject.AddComponent<ScoreEventsManager>();
                    }
                }
                return instance;
            }
        }

        void Awake()
        {
            pnlScoreAsteroids.GetComponent<ScoreWonPanel>().Hidden();
        }

        public void SetScore(int score)
        {
            if (canSetScore)
            {
                // The threshold is tested before adding. For example, with max 50 and pool 48,
                // adding 5 gives 53 with no payout, and the next add of 2 pays out 55.
                if (currentPool >= maxScoreInPool)
                {
                    canSetScore = false;
                    pnlScoreAsteroids.SetActive(true);
                    // The assignment expression passes the pool total after the add, so the score
                    // just added is included in the payout.
                    StartCoroutine(SetScoreCoroutine(currentPool += score));

                }
                else
                {
                    currentPool += score; 
                }
            }
            else
            {
                currentPool += score; // counted once this count is over and the pool is full again
            }
        }

        IEnumerator SetScoreCoroutine(int score)
        {
            float currentScore = 0;

            // Arguments are evaluated left to right, so the growth runs from the old total to the
            // new one, and GameController.score is already updated before the animation starts.
            var growth = new LogisticGrowth(GameController.score, GameController.score+= score, power);
            var exitScore = GameController.score;

            var pnlScore = pnlScoreAsteroids.GetComponent<ScoreWonPanel>();
            pnlScore.Show();

            // Steps advance once per physics step, and the loop ends when the rounded growth value
            // reaches the rounded new total.
            do
            {
                currentScore = growth.GetNext();
                pnlScore.txtScore.text = "+ "+Convert.ToInt32(currentScore).ToString();
                yield return new WaitForFixedUpdate();
            } while (Convert.ToInt32(growth.CurrentValue) < Convert.ToInt32(exitScore));

            yield return new WaitForSeconds(wiatAfterHidden);
            // Only the amount paid here is removed, so points added during the animation remain in
            // the pool.
            currentPool -= score;
            canSetScore = true;
            pnlScore.Hidden(); 
        }

    }
}
