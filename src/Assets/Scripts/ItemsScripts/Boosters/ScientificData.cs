/*
 * Collectible that, while the game is in the Start state, adds points to the score, records a
 * scientific data pickup and shows a floating score message at its position. It is destroyed on
 * any contact with the player's ship.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.ItemsScripts.Messages;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Boosters
{
    public class ScientificData : ItemBase
    {
        public GameObject scoreMessage;
        public int points = 10;

        protected override void Awake()
        {
            base.Awake();
            scoreMessage.SetActive(false);

            // The prefab is deactivated first, so the copy made here starts hidden. The field then
            // refers to that copy, one per item, which is later moved and shown on pickup.
            this.scoreMessage = Instantiate(scoreMessage,
                this.gameObject.transform.position, Quaternion.identity);
        }

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            var userShip = collision.gameObject.GetComponent<UserMainShip>();

            if (userShip == null)
            {
                return;
            }

            if (CurrentGameStatus.Instance.gameState == GameStates.Start)
            {
                this.PlaySound();
                GameController.score += this.points;
                GameData.AddScientificData();
                // The message shows the configured points; with the default of 10, it shows "10".
                this.scoreMessage.GetComponent<ScoreObtained>().txtScore = points.ToString();
                this.scoreMessage.transform.position = this.gameObject.transform.position;
                this.scoreMessage.SetActive(true);
            }

            // Runs outside the state check, so touching the ship in any other state removes the
            // item without scoring.
            Destroy();
        }
    }
}
