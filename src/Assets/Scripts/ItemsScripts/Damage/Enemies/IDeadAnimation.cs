/*
 * Anything that handles its own death, given the object that caused it.
 */
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Damage.Enemies
{
    public interface IDeadAnimation
    {
        void PlayDead(GameObject sender);
    }
}
