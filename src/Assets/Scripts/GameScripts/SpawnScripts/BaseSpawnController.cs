/*
 * Base for the spawn controllers. Start resolves the GameController from an assigned object, and
 * GetVectorToSpawn picks a point just above the visible area.
 */
using Assets.Scripts.Tools;
using System;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public abstract class BaseSpawnController : MonoBehaviour
    {
        public GameObject gameControllerObject;
        protected GameController gameController;

        protected virtual void Start()
        {
            // Without an assigned object, gameController stays null for subclasses.
            if (gameControllerObject != null)
            {
                gameController = gameControllerObject.GetComponent<GameController>();
            }
        }
        protected virtual Vector2 GetVectorToSpawn(GameObject spawnObject)
        {
            SpriteRenderer spriteRenderer = spawnObject.GetComponent<SpriteRenderer>();
            // Shrinking by the half-width keeps the sprite fully in view, e.g. MaxX 3 and
            // extents.x 0.5 give x in −2.5 to 2.5.
            float limitX = CurrentGameStatus.Instance.MainCameraLimits.MaxX - spriteRenderer.bounds.extents.x;
            var x = UnityEngine.Random.Range(-limitX, limitX);
            // Adding the half-height places the sprite entirely above the top edge.
            return new Vector2(x, CurrentGameStatus.Instance.MainCameraLimits.MaxY + spriteRenderer.bounds.extents.y);
        }
    }
}
