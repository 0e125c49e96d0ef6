/*
 * Asset that holds an array of booster metadata entries.
 */
using UnityEngine;
using EVDAFEN;

public class BoosterDataSet : ScriptableObject
{
	public BoosterMetadata[] Boosters;
}
