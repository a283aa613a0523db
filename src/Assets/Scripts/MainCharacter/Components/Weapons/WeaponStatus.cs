/*
 * States of a weapon: idle, armed, or firing.
 */
namespace Assets.Scripts.MainCharacter.Components.Weapons
{
    public enum WeaponStatus
    {
        Normal,
        Armed,
        OnFire
    }
}
