using System;
using EVDAFEN;

/// <summary>
/// What an opened reward token can give, gathered from the branding's reward sets.
/// </summary>
public class RewardTokenDatabase : ScriptableDatabase<RewardTokenDatabase>
{
	[Serializable]
	public class Reward
	{
		public string Id;
		public int Coins;
		/// <summary>
		/// A trophy reward gives a trophy the player doesn't own yet, and its Coins once all are owned.
		/// </summary>
		public bool IsTrophy;
		public float ProbabilityWeight = 1.0f;
	}

	[UnityEngine.HideInInspector]
	public Reward[] AvailableRewards;

	protected override void PostLoad()
	{
		var rewards = new System.Collections.Generic.List<Reward>();
		foreach (RewardTokenDataSet set in BrandingManifest<IcyTowerBranding>.Instance.RewardTokenRewardSets) {
			rewards.AddRange( set.Rewards );
		}
		AvailableRewards = rewards.ToArray();
	}

	/// <summary>
	/// Each reward is drawn as often as its share of the summed ProbabilityWeight; a weight of 0 is
	/// never drawn.
	/// </summary>
	public Reward DrawReward()
	{
		float total = 0;
		foreach (Reward reward in AvailableRewards)
			total += reward.ProbabilityWeight;
		float pick = UnityEngine.Random.Range(0, total);
		foreach (Reward reward in AvailableRewards)
		{
			pick -= reward.ProbabilityWeight;
			if (pick <= 0 && reward.ProbabilityWeight > 0)
				return reward;
		}
		return null;
	}
}
