/*
 * Tests the Start screen's daily reward. Collecting pays 100 coins and turns today's tile to its
 * collected state. After a reboot from the same saved folder, a second press pays nothing.
 */
using EVDAFEN;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily reward tiles on the Start screen, driven from the boot scene.
/// </summary>
[Collection("Engine")]
public class JobsDailyRewardTests
{
	private const string Collect = "Start/DailyReward/Today/Current/Collect";

	private static DailyRewardButton Today
	{
		get { return GameObject.Find("Start/DailyReward/Today").GetComponent<DailyRewardButton>(); }
	}

	[Fact]
	public void TodaysRewardIsCollectedOncePerDayAndKeptForTheNextRun()
	{
		Play.Boot();
		string folder = Application.persistentDataPath;
		int balance = Play.Profile.CoinBalance;

		Play.Press(Collect);

		Assert.Equal(balance + 100, Play.Profile.CoinBalance);
		Assert.Equal(DailyRewardButton.State.Previous, Today.ActiveState);
		Assert.Equal("Collected", GameObject.Find("Start/DailyReward/Today/Previous/Description").GetComponent<tk2dTextMesh>().text);

		// Rebooting from the saved folder on the same day must keep the collected state.
		Play.Boot(folder);
		Play.Press(Collect);

		Assert.Equal(balance + 100, Play.Profile.CoinBalance);
		Assert.Equal(DailyRewardButton.State.Previous, Today.ActiveState);
	}
}
