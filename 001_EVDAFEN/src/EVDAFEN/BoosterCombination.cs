/*
 * Flags enum in which Combinable is zero, meaning no flag bits are set.
 */
using UnityEngine;

namespace EVDAFEN
{
    [System.Flags]
    public enum BoosterCombination
    {
        Combinable = 0,
        Shortcut = 1
    }
}
