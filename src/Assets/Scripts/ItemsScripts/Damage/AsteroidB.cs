/*
 * Separate asteroid component type that adds nothing to Asteroid.
 */
namespace Assets.Scripts.ItemsScripts.Damage
{
    public class AsteroidB : Asteroid { }
}
