using System;
using UnityEngine;

/// <summary>
/// The look, value and sounds of one CoinType, as a CoinPickup lists them.
/// </summary>
[Serializable]
public class CoinDefinition
{
	public CoinType Type;
	public int Value = 1;
	public AudioClip[] PickupSounds;
	/// <summary>
	/// The animated sprite's clip name.
	/// </summary>
	public string Clip;
}
