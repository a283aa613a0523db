/*
 * Moves an object along axisMove, scaled by the given speed, the game's current speed factor,
 * frame time and a ramp factor. Before each step, the x direction is flipped off the camera's side
 * limits. The ramp starts at 1 and moves toward 0 while decelerate is set, or back toward 1
 * otherwise, by deltaTime per frame.
 */
using Assets.Scripts.GameScripts;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts
{
    public class MoveItemBase : MonoBehaviour
    {
        public Vector3 axisMove = Vector3.down;
        public bool decelerate;

        private float deceleration = 1f;

        protected void MoveOnAxis(float speed)
        {
            // Clamping keeps the factor within 0 to 1, so a full slow-down or speed-up takes one
            // second. For example, at 60 fps it changes by about 0.0167 per frame, and an item
            // starting at 1 stops after 60 frames.
            this.deceleration = Mathf.Clamp(this.deceleration + (this.decelerate ? -Time.deltaTime : Time.deltaTime), 0f, 1f);
            this.TurnOnEdgesX();
            this.transform.position += this.axisMove *
                (speed * CurrentGameStatus.Instance.currentSpeedGame * Time.deltaTime * this.deceleration);
        }

        // Turns back only when beyond an edge and still heading out, so items entering from outside come in.
        private void TurnOnEdgesX()
        {
            var limits = CurrentGameStatus.Instance.MainCameraLimits;
            float x = this.transform.position.x;

            if ((x < limits.MinX && this.axisMove.x < 0) || (x > limits.MaxX && this.axisMove.x > 0))
            {
                this.axisMove.x = -this.axisMove.x;
            }
        }
    }
}
