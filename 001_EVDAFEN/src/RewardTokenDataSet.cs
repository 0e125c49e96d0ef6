/*
 * Asset holding an array of reward token database rewards.
 */
using UnityEngine;

public class RewardTokenDataSet : ScriptableObject
{
	public RewardTokenDatabase.Reward[] Rewards;
}
