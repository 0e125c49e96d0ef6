/*
 * A scriptable asset holding hat entries; HatDatabase.PostLoad concatenates these sets.
 */
using UnityEngine;

public class HatDataSet : ScriptableObject
{
    public HatDatabase.HatData[] Hats;
}
