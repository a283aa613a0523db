namespace Assets.Scripts.ItemsScripts
{
    public class Bullet : ItemBase
    {
        public virtual void DestroyOnShot()
        {
            this.Destroy();
        }
    }
}
