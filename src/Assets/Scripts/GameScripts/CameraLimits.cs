/*
 * Edges of the visible world rectangle, filled by CurrentGameStatus.MainCameraLimits.
 */
namespace Assets.Scripts.GameScripts
{
    public struct CameraLimits
    {
        public float MinX;
        public float MaxX;
        public float MinY;
        public float MaxY;
    }
}
