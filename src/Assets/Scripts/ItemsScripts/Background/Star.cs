/*
 * A background star that moves like any MoveItem and, the first time it reaches y 0 or below, asks
 * StartsBackgroundSpawn for the next star before the base off-screen removal runs.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.SpawnScripts;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Background
{
    public class Star : MoveItem
    {
        private bool spawnNext = true;

        public override void Update()
        {
            this.Move();

            if (gameObject.transform.position.y <= 0 && spawnNext)
            {
                spawnNext = false;
                StartsBackgroundSpawn.spawnStar();
            }

            this.RemoveOutScreenY();
        }

        protected override void RemoveOutScreenY()
        {
            base.RemoveOutScreenY();
        }
    }
}
