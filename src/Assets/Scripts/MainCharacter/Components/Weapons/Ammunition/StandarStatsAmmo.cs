/*
 * Default standard burst: 6 shots 0.1 s apart and a 0.5 s cooldownTime; bulletPoolSize is not set
 * here.
 */
namespace Assets.Scripts.MainCharacter.Components.Weapons.Ammunition
{
    public class StandarStatsAmmo : AmmoStats
    {
        public StandarStatsAmmo()
        {
            burstSize = 6;
            burstBulletTime = 0.1f;
            canFire = true;
            cooldownTime = 0.5f;
        }
        public int burstSize;
        public float burstBulletTime;
        public bool canFire;
    }
}
