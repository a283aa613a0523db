/*
 * Asteroid enemy weighted for probability spawning. Each time it is enabled it restarts its IDLE
 * animation. When a Bullet kills it, it adds to the destroyed-asteroid count and reports its
 * score. Any death slows it to 0.5 before the base death handling.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using Assets.Scripts.GameScripts.Scores;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Damage
{
    public class Asteroid : EnemyBase, IProbabiltySpawn
    {
        public float probability;
        public string identityName = "Asteroid";

        public float Probability => probability;

        public string IdentityName => identityName;

        protected override void OnEnable()
        {
            animator.Play("IDLE");
            base.OnEnable();
        }

        public override void PlayDead(GameObject sender)
        {
            if (sender.GetComponent<Bullet>() != null)
            {
                GameData.AddAsteroidDestroyed();
                ScoreEventsManager.Instance.SetScore(this.score);
            }
            // The slowdown applies whatever the sender is, including a ship collision.
            GetComponent<MoveItem>().speed = 0.5f;
            base.PlayDead(sender);
        }

        /// <summary>
        /// Removes the asteroid without the death path, so no score or count is recorded.
        /// </summary>
        public void Hidden()
        {
            this.Destroy();
        }
    }
}
