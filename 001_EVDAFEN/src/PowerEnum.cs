/*
 * Names three powers and, separately, two power types: movement and passive.
 */
using UnityEngine;

public enum PowerEnum
{
	WallWalkingPower,
	UmbrellaPower,
	PowerupCoinMagnet
}

public enum PowerType
{
	Movement,
	Passive
}
