/*
 * Three fuel levels of the ship, from full down to low.
 */
namespace Assets.Scripts.GameScripts.MovementScripts
{
    public enum FuelStatus
    {
        Normal,
        HalfTank,
        Low
    }
}
