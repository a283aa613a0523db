using Assets.Scripts.VFX.Explosions;

namespace Assets.Scripts.ItemsScripts
{
    public class Bullet : ItemBase
    {
        // Spent by what it hits; an explosive bullet (the missile) is spent by its own rules only.
        public virtual void DestroyOnShot()
        {
            if (!(this is IExplosiveItem))
            {
                this.Destroy();
            }
        }
    }
}
