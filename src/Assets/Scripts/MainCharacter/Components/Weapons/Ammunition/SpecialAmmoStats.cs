/*
 * Default special burst: 8 shots 0.1 s apart from a 64-bullet pool, with a 2.5 s cooldownTime.
 */
namespace Assets.Scripts.MainCharacter.Components.Weapons.Ammunition
{
    public class SpecialAmmoStats : AmmoStats
    {
        public SpecialAmmoStats()
        {
            burstSize = 8;
            burstBulletTime = 0.1f;
            canFire = true;
            bulletPoolSize = 64;
            cooldownTime = 2.5f;
        }

        public int burstSize;
        public float burstBulletTime;
        public bool canFire;
    }
}
