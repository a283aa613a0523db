/*
 * A pirate drone enemy that spawns by probability. Arrival places it just outside the left or
 * right camera edge at a random height in the upper half, then flies it toward the other side.
 * LaunchDrone activates it and flies it toward the given side. Either way Fly aims it diagonally
 * downward and starts its gun.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.SpawnScripts;
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Damage.Enemies.Pirates
{
    public class PirateDrone : ScoredEnemy, IProbabiltySpawn
    {
        public float probability = 35;
        public string identityName = "PirateDrone";

        public float Probability => probability;

        public string IdentityName => identityName;

        public override void Arrival(Dictionary<string, object> parameters)
        {
            var spawnPosition = (SpawnPositionPositions)parameters["spawnPosition"];
            var limits = CurrentGameStatus.Instance.MainCameraLimits;
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            float extentX = sprite.bounds.extents.x;

            // Offset by the sprite's half-width so the drone starts fully off screen: with MinX
            // -5.6 and an extent of 0.5, x is -6.1.
            float x = spawnPosition == SpawnPositionPositions.Left ? limits.MinX - extentX : limits.MaxX + extentX;
            // Random height between the middle of the view and its top edge: 0 to 10 for the
            // default camera.
            float y = Random.Range((limits.MinY + limits.MaxY) / 2, limits.MaxY);
            this.transform.position = new Vector2(x, y);

            // Comes in from its side, so it heads to the other one.
            this.Fly(spawnPosition == SpawnPositionPositions.Left ? SpawnPositionPositions.Right : SpawnPositionPositions.Left);
        }

        public void LaunchDrone(SpawnPositionPositions spawnPosition, PirateBoss boss)
        {
            gameObject.SetActive(true);
            this.Fly(spawnPosition);
        }

        private void Fly(SpawnPositionPositions towards)
        {
            // (±1, -1) normalised to about (±0.707, -0.707): equal sideways and downward speed.
            this.moveItemBase.axisMove = new Vector3(towards == SpawnPositionPositions.Left ? -1f : 1f, -1f).normalized;

            var shootingEnemy = GetComponent<BaseShootingEnemy>();
            shootingEnemy.Recharge();
            shootingEnemy.StartShooting();
        }
    }
}
