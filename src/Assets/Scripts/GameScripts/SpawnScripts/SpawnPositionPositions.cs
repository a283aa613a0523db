/*
 * Screen side, left or right, used for spawning and flight direction.
 */
namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public enum SpawnPositionPositions
    {
        Left,
        Right
    }
}
