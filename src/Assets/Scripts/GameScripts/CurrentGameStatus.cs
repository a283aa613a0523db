/*
 * A lazily created shared state holding the game state, booster flags and game speed. Its camera
 * limits are computed afresh from Camera.main on every read: half-height is the orthographic size
 * and half-width is size times aspect, both around the camera position. With size 10 and aspect
 * 0.56 at the origin, x runs from -5.6 to 5.6 and y from -10 to 10.
 */
using UnityEngine;

namespace Assets.Scripts.GameScripts
{
    public class CurrentGameStatus
    {
        private static CurrentGameStatus instance;

        public GameStates gameState = GameStates.Waiting;
        public GameBoosterStates gameBoosterState = GameBoosterStates.None;
        public float currentSpeedGame = 1f;

        public static CurrentGameStatus Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CurrentGameStatus();
                }
                return instance;
            }
        }

        public CameraLimits MainCameraLimits
        {
            get
            {
                Camera camera = Camera.main;
                Vector3 position = camera.transform.position;
                float height = camera.orthographicSize;
                float width = height * camera.aspect;

                return new CameraLimits
                {
                    MinX = position.x - width,
                    MaxX = position.x + width,
                    MinY = position.y - height,
                    MaxY = position.y + height
                };
            }
        }
    }
}
