/*
 * Booster states as bit flags; None is zero and Speed is bit 1.
 */
using System;

namespace Assets.Scripts.GameScripts
{
    [Flags]
    public enum GameBoosterStates
    {
        None = 0,
        Speed = 1
    }
}
