using System;
using UnityEngine;
using EVDAFEN;

/// <summary>
/// The daily reward on the Start screen: yesterday's, today's and tomorrow's tile of the player's
/// streak of daily visits. Today's reward is collected once per calendar day; missing a day starts
/// the streak again at day 1.
/// </summary>
public class DailyRewardRow : MonoBehaviour {
	/// <summary>Coins for day 1, 2, ... of the streak; later days get the last value.</summary>
	public int[] DayRewards;
	/// <summary>The tiles for the previous, the current and the next day.</summary>
	public DailyRewardButton[] Tiles;

	private void Awake() {
		Tiles[1].onCollect += OnCollect;
	}

	private void EnteringMenuState() {
		Refresh();
	}

	private void LeavingMenuState() {
		foreach (var tile in Tiles) {
			tile.Hide();
		}
	}

	private void Refresh() {
		var profile = PlayerProfileRegistry.Instance.ActiveProfile;
		bool collected = profile.LastDailyRewardDay == DateTime.Today;
		int day = TodaysStreakDay(profile);

		if (day > 1) {
			SetTile(Tiles[0], DailyRewardButton.State.Previous, day - 1);
		}
		else {
			Tiles[0].Hide();
		}
		SetTile(Tiles[1], collected ? DailyRewardButton.State.Previous : DailyRewardButton.State.Current, day);
		SetTile(Tiles[2], DailyRewardButton.State.Next, day + 1);
	}

	private void SetTile(DailyRewardButton pTile, DailyRewardButton.State pState, int pDay) {
		var language = LanguageManager.Instance;
		pTile.Set(pState, StringUtility.FormatInteger(GetReward(pDay)), language.GetText("dr_" + pState.ToString().ToLower()), language.GetText("dr_collect"));
		pTile.Show();
	}

	/// <summary>The streak day today counts as: the same day once collected, else the day after yesterday's, else day 1.</summary>
	private int TodaysStreakDay(PlayerProfile pProfile) {
		if (pProfile.LastDailyRewardDay == DateTime.Today) {
			return pProfile.DailyRewardStreak;
		}
		if (pProfile.LastDailyRewardDay == DateTime.Today.AddDays(-1)) {
			return pProfile.DailyRewardStreak + 1;
		}
		return 1;
	}

	private int GetReward(int pDay) {
		return DayRewards[Mathf.Min(pDay, DayRewards.Length) - 1];
	}

	private void OnCollect(DailyRewardButton pTile) {
		var profile = PlayerProfileRegistry.Instance.ActiveProfile;
		int day = TodaysStreakDay(profile);
		profile.GiveBonusCoins(GetReward(day));
		profile.DailyRewardStreak = day;
		profile.LastDailyRewardDay = DateTime.Today;
		PlayerProfileRegistry.Instance.SaveProfiles();
		Refresh();
	}
}
