using UnityEngine;

/// <summary>
/// A wall of coins as rows of characters, the top row first: '1', '2' and '3' are coins of type x1,
/// x2 and x3, any other character is an empty place. Neighbouring places are Spacing apart; the
/// bottom row sits at the origin's height, centred on its x.
/// </summary>
public class CoinPattern : ScriptableObject
{
	public string[] Rows;
	public float Spacing = 0.9f;
}
