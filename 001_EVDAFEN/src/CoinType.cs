/*
 * Declares a serializable enum of three coin kinds, named x1, x2 and x3.
 */
using UnityEngine;

[System.Serializable]
public enum CoinType
{
	x1,
	x2,
	x3
}
