/*
 * Tests of the active player profile on a fresh temporary save folder. The first checks that every
 * field set before SaveProfiles comes back after an engine reset yields a new profile object. The
 * second checks that gameplay settings take their collapse time from the bought upgrade level. The
 * third checks that reward draws follow their weights.
 */
using System;
using System.IO;
using EVDAFEN;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ProfileTests
{
	public ProfileTests()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "profile-tests-" + Guid.NewGuid().ToString("N"));
	}

	[Fact]
	public void SavedProfileIsTheSameAfterAFreshLoad()
	{
		var profile = PlayerProfileRegistry.Instance.ActiveProfile;
		profile.GiveBonusCoins(1234);
		profile.UpgradeInventory.SetLevel(Upgrades.Magnet, 2);
		profile.BoosterInventory.GiveBoosters("Kickback", 3);
		profile.StuntsProgress.BeginStunt("ReachFloor100");
		profile.StuntsProgress.SetStuntProgress("ReachFloor100", 42);
		profile.CollectibleInventory.GiveCollectible("Trophy01");
		profile.ClothingInventory.GiveHat("Cap");
		PlayerProfileRegistry.Instance.SaveProfiles();

		// After the reset, the registry yields a new profile object; NotSame checks this before
		// the values are compared.
		Engine.Reset();
		var loaded = PlayerProfileRegistry.Instance.ActiveProfile;

		Assert.NotSame(profile, loaded);
		Assert.Equal(1234, loaded.CoinBalance);
		Assert.Equal(2, loaded.UpgradeInventory.GetLevel(Upgrades.Magnet));
		Assert.Equal(3, loaded.BoosterInventory.GetCount("Kickback"));
		Assert.Equal(42, loaded.StuntsProgress.GetStuntProgress("ReachFloor100"));
		Assert.True(loaded.CollectibleInventory.HasCollectible("Trophy01"));
		Assert.True(loaded.ClothingInventory.HasHat("Cap"));
	}

	[Fact]
	public void GameplaySettingsFollowTheUpgradeBought()
	{
		var profile = PlayerProfileRegistry.Instance.ActiveProfile;
		float before = profile.GameplaySettings.CollapseTime;

		profile.UpgradeInventory.SetLevel(Upgrades.SlowerCollapse, 2);
		PlayerProfileRegistry.Instance.SaveProfiles();

		float upgraded = ScriptableDatabase<TowerUpgradeDatabase>.Instance.GetUpgradeData<SlowerCollapseUpgradeData>().Seconds;
		Assert.NotEqual(before, upgraded);
		Assert.Equal(upgraded, profile.GameplaySettings.CollapseTime);
	}

	[Fact]
	public void ARewardIsDrawnAsOftenAsItsShareOfTheWeightsAndAWeightOfZeroNever()
	{
		var rewards = new RewardTokenDatabase();
		rewards.AvailableRewards = new[] {
			new RewardTokenDatabase.Reward { Id = "none", ProbabilityWeight = 0 },
			new RewardTokenDatabase.Reward { Id = "one", ProbabilityWeight = 1 },
			new RewardTokenDatabase.Reward { Id = "three", ProbabilityWeight = 3 },
			new RewardTokenDatabase.Reward { Id = "last", ProbabilityWeight = 0 }
		};
		// A fixed seed makes the 4000 draws repeat identically from run to run.
		UnityEngine.Random.seed = 5;
		var drawn = new System.Collections.Generic.Dictionary<string, int> { { "none", 0 }, { "one", 0 }, { "three", 0 }, { "last", 0 } };
		for (int i = 0; i < 4000; i++)
			drawn[rewards.DrawReward().Id]++;
		Assert.Equal(0, drawn["none"] + drawn["last"]);
		// With weights 0, 1, 3 and 0, the weight-1 reward's share is 1/4, about 1000 of 4000
		// draws, and the range allows 100 either way.
		Assert.InRange(drawn["one"], 900, 1100);
	}
}
