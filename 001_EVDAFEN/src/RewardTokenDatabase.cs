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
		public float ProbabilityWeight = 1.0f;
	}

	[UnityEngine.HideInInspector]
	public Reward[] AvailableRewards;

	protected override void PostLoad()
	{
		var list = new System.Collections.Generic.List<Reward>();
		foreach (RewardTokenDataSet set in BrandingManifest<IcyTowerBranding>.Instance.RewardTokenRewardSets) {
			list.AddRange( set.Rewards );
		}
		AvailableRewards = list.ToArray();
	}
}
