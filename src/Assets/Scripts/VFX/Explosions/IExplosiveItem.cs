/*
 * Contract for items that expose a prefab to spawn as their explosion.
 */
using UnityEngine;

namespace Assets.Scripts.VFX.Explosions
{
    public interface IExplosiveItem
    {
        GameObject ExplosionPrefab { get; }
    }
}
