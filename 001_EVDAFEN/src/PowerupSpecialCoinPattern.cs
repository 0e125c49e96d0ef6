/*
 * Lists two special coin patterns: one for wall walking and one for shortcuts.
 */
using UnityEngine;

public enum PowerupSpecialCoinPattern
{
    WallWalking,
    Shortcut
}
