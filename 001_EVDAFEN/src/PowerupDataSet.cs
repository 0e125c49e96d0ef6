/*
 * A scriptable asset storing an array of PowerupDatabase.PowerupData entries.
 */
using UnityEngine;

public class PowerupDataSet : ScriptableObject
{
    public PowerupDatabase.PowerupData[] Powerups;
}
