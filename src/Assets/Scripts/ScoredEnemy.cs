/*
 * An enemy that counts toward the player's totals only when the killer carries a Bullet component.
 * Then it adds one to the enemy counter and gives its score, before the base death handling. Any
 * other killer still gets the base handling, without data or score.
 */
using Assets.Scripts.GameScripts.Scores;
using Assets.Scripts.ItemsScripts;
using UnityEngine;

namespace Assets.Scripts
{
    public class ScoredEnemy : EnemyBase
    {
        public override void PlayDead(GameObject sender)
        {
            if (sender.GetComponent<Bullet>() != null)
            {
                GameData.AddEnemyData();
                ScoreEventsManager.Instance.SetScore(this.score);
            }
            base.PlayDead(sender);
        }
    }
}
