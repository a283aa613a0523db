/*
 * Plain ammunition settings: the pool size, which defaults to 32, and a cooldown time.
 */
namespace Assets.Scripts.MainCharacter.Components.Weapons.Ammunition
{
    public class AmmoStats
    {
        public int bulletPoolSize = 32;
        public float cooldownTime;
    }
}
