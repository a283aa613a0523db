/*
 * Moves an item each frame along the inherited axis at its speed, then deactivates it once it has
 * fully left the camera's vertical limits in its direction of travel. SetSpeed picks a random
 * speed between minSpeed and maxSpeed. Until SetSpeed is called, speed keeps whatever value it was
 * given.
 */
using Assets.Scripts.GameScripts;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts
{
    public class MoveItem : MoveItemBase
    {
        public float speed;
        public float minSpeed;
        public float maxSpeed;

        public void SetSpeed()
        {
            this.speed = Random.Range(this.minSpeed, this.maxSpeed);
        }

        public virtual void Update()
        {
            this.Move();
            this.RemoveOutScreenY();
        }

        protected virtual void Move()
        {
            this.MoveOnAxis(this.speed);
        }

        protected virtual void RemoveOutScreenY()
        {
            var limits = CurrentGameStatus.Instance.MainCameraLimits;
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            float extentY = sprite.bounds.extents.y;
            float y = this.transform.position.y;

            // The sprite's half-height makes the item vanish only after its far edge passes the
            // limit. For example, moving down with extent 0.5 and MinY -5, it hides once y drops
            // below -5.5. An item whose axisMove.y is zero is never removed here.
            if ((this.axisMove.y < 0 && y + extentY < limits.MinY) || (this.axisMove.y > 0 && y - extentY > limits.MaxY))
            {
                gameObject.SetActive(false);
            }
        }
    }
}
