/*
 * Homes toward a target. While move is set, each frame points axisMove at the target's current
 * position and moves along it. If the target is missing or inactive, the last direction is kept,
 * so the object flies on straight.
 */
using UnityEngine;

namespace Assets.Scripts.ItemsScripts
{
    public class TargetMove : MoveItemBase
    {
        public float speed;
        public bool move;

        private Transform target;

        public void SetTarget(Transform target)
        {
            this.target = target;
        }

        void Update()
        {
            if (this.move)
            {
                if (this.target != null && this.target.gameObject.activeInHierarchy)
                {
                    this.axisMove = (this.target.position - this.transform.position).normalized;
                }
                this.MoveOnAxis(this.speed);
            }
        }
    }
}
