/*
 * Boots the game against a local settings server and drives its screens, checking the log, the
 * profile and the shown objects for settings that arrive at runtime. The server serves the JSON in
 * a temp file as the game's live settings. Each test first calls BootWithSettings, which writes
 * the file, starts the server, points the static LiveSettingsManager.SettingsURL at it, boots, and
 * steps frames until that test's settings are seen. Dispose clears the URL, disposes the server if
 * one was started and deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using EVDAFEN;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The jobs that reach services beside the game: links, the game server's live settings, offers and ads.</summary>
[Collection("Engine")]
public class JobsServicesTests : IDisposable
{
	/// <summary>
	/// Created per test instance, since xUnit builds one instance per fact, so each test serves its
	/// own JSON; Dispose deletes it.
	/// </summary>
	private readonly string _file = Path.GetTempFileName();
	/// <summary>
	/// Stays null until BootWithSettings runs, which is why Dispose checks it before disposing.
	/// </summary>
	private SettingsServer _server;

	public void Dispose()
	{
		// SettingsURL is static and outlives this instance, so it is cleared before the server is
		// disposed.
		LiveSettingsManager.SettingsURL = null;
		if (_server != null)
			_server.Dispose();
		File.Delete(_file);
	}

	/// <summary>Boots with the game server handing out pSettings, as the host does with its file, and steps
	/// frames, giving the server real time to answer, until pArrived holds.</summary>
	private void BootWithSettings(string pSettings, Func<bool> pArrived)
	{
		// Writing the file, starting the server and setting the URL all happen before Play.Boot,
		// so the settings are in place when the game boots.
		File.WriteAllText(_file, pSettings);
		_server = new SettingsServer(_file);
		LiveSettingsManager.SettingsURL = _server.URL;
		Play.Boot();
		// At most 300 rounds of one frame plus a 10 ms sleep, so at least 3 s of real time. If
		// pArrived never holds, the loop just ends and the test's own asserts fail later.
		for (int i = 0; i < 300 && !pArrived(); i++)
		{
			Engine.Step(Play.Frame);
			Thread.Sleep(10);
		}
	}

	private static void PickBooster(string pId)
	{
		// First throws if no button has that booster id. Only the first match is pressed, and one
		// frame is then waited.
		UnityEngine.Object.FindObjectsOfType(typeof(BoosterSelectButton)).Cast<BoosterSelectButton>().First(b => b.BoosterMetadata.Id == pId).GetComponent<tk2dButton>().Press();
		Play.Wait(Play.Frame);
	}

	private static bool Logged(string pLine)
	{
		// A substring match against every logged line, so callers pass a distinctive part of the
		// expected line.
		return Engine.Log.Any(line => line.Contains(pLine));
	}

	[Fact]
	public void TheCrossPromotionAndTheCreditsLinkOpenTheirAddressesAndTheGameIsRatedAndShared()
	{
		// One promo with its own url. Waiting until the cross-promotion button exists shows that
		// the promo list arrived.
		BootWithSettings("{\"Promos\": [{\"id\": \"Other\", \"url\": \"http://game.example/other\", \"text\": \"Try it\", \"param\": \"blue\"}]}",
			() => GameObject.Find("Start/Panel/CrossPromotion/Button") != null);
		Play.Press("Start/Panel/CrossPromotion/Button");
		Play.Press("Start/Panel/Settings");
		Play.Press("Settings/Panel/Credits");
		Assert.Equal("Credits", Play.Screen);
		Play.Press("Credits/Panel/Link");
		Assert.Contains(GameObject.Find("Credits/Scroll").GetComponentsInChildren<tk2dTextMesh>(), text => text.text == "Everyone who plays");
		Play.Press("Credits/Panel/Back");
		Play.Press("Settings/Panel/Rate");
		Play.Press("Settings/Panel/Share");

		// Each press is checked through the log it leaves rather than through the screens.
		Assert.True(Logged("OpenURL http://game.example/other"));
		Assert.True(Logged("OpenURL http://www.studio.example/"));
		Assert.True(Logged("ReviewManager: AskForReviewNow: Enjoying the game?"));
		Assert.True(Logged("PopupManager: Share - Could not sign in to Twitter."));
	}

	[Fact]
	public void TheGameServersBoosterPriceIsPaidAndItsKickbackTimerEndsTheOffer()
	{
		// The key "booster.Coinucopia" overrides that booster's coin cost. Boot waits until
		// GetCoinCost reads 7.
		BootWithSettings("{\"PriceOverrides\": {\"booster.Coinucopia\": 7}, \"KickbackTimer\": 2}",
			() => BoosterDatabase.Instance.GetBooster("Coinucopia").GetCoinCost() == 7);
		Play.Profile.GiveBonusCoins(100);
		// The death line starts above the player, so the round's first frames are its fall.
		Play.Game.RisingDeathLine.StartingHeight = 5;
		Play.Press("Start/Panel/Play");
		PickBooster("Coinucopia");
		Play.Press("BoosterSelect/Panel/StartGame", Play.Frame);
		// 100 bonus coins less the overridden price of 7 leaves 93.
		Assert.Equal(93, Play.Profile.CoinBalance);
		Play.Wait(1);
		Assert.Equal("Kickback", Play.Screen);

		// KickbackTimer is 2, so the Kickback screen must leave within 2 seconds.
		Assert.True(Play.Until(() => Play.Screen != "Kickback", 2));
	}

	[Fact]
	public void TheCoinTabShowsTheGameServersCoinPackValue()
	{
		// The key "coins4" matches the fourth pack, CoinPacks[3], which the coin tab shows as the
		// row coins_4.
		BootWithSettings("{\"CoinIAPValueOverrides\": {\"coins4\": 123}}", () => ScriptableDatabase<IAPDatabase>.Instance.CoinPacks[3].ActualCoinsCount == 123);
		Play.Press("Start/Panel/Shop");
		Play.Press("MyStuff/Panel/Tabs/TabStrip/CoinsTab");

		Assert.Equal("123", GameObject.Find("MyStuff/Panel/Tabs/Coins/List/coins_4").GetComponent<ShopItemPanel>().SubCaption);
	}

	[Fact]
	public void WithBannersAndFeaturedOffersSwitchedOnNoneIsShownAndTheScreensCarryOn()
	{
		// Waiting for ShowFeaturedOfferInShop shows that both switches have been read.
		BootWithSettings("{\"ShowBannersInBoosterScreen\": true, \"ShowFeaturedOfferInShop\": true}",
			() => LiveSettingsManager.Instance.ShowFeaturedOfferInShop);
		Play.Press("Start/Panel/Shop");
		Play.Press("MyStuff/Panel/Back");
		Assert.Equal("Start", Play.Screen);
		Play.Press("Start/Panel/Play");

		Assert.Equal("BoosterSelect", Play.Screen);
		// Entering the booster screen logs that no banner was shown, and the screen is still
		// reached.
		Assert.True(Logged("No Banner ad shown for BoosterMenu"));
	}

	[Fact]
	public void ConnectingAfterARoundShowsFriendsOnTheBoardAndBesideTheTowerAndTheRoundGoesOnline()
	{
		// The connect reward of 500 coins must arrive before the round, because the post-game
		// panel shows it.
		BootWithSettings("{\"FacebookConnectReward\": {\"Coins\": 500}}", () => LiveSettingsManager.Instance.FacebookConnectReward.Coins == 500);
		Facebook.SignIn("me", "Me");
		LeaderboardService.IsConnected = true;
		Facebook.AddFriend("ann", "Ann", 30, null);
		Play.Game.RisingDeathLine.StartingHeight = 5;
		Play.Press("Start/Panel/Play");
		Play.Press("BoosterSelect/Panel/StartGame", 2);
		Play.Press("Kickback/Panel/Skip", 3);
		Assert.Equal(GameContext.PostGameStateName, Play.Screen);
		Assert.Equal("500", GameObject.Find("PostGame/Panel/Social/PlzConnect/Rewards/Coins").GetComponent<tk2dTextMesh>().text);

		Play.Press("PostGame/Panel/Social/PlzConnect/Facebook");

		// The balance equals the connect reward alone.
		Assert.Equal(500, Play.Profile.CoinBalance);
		Assert.Null(GameObject.Find("PostGame/Panel/Social/PlzConnect"));
		// The expected list puts Ann, with score 30, before the player, and shows both names in
		// upper case.
		Assert.Equal(new[] { "ANN", "ME" }, GameObject.Find("PostGame/Panel/Social/Leaderboard").GetComponentsInChildren<LeaderboardFriendIcon>().Select(row => row.NameText.text));
		string prefix = uFuga.BuildVariables.LeaderboardPrefix;
		// Each board id is the build's LeaderboardPrefix followed by a fixed suffix. Single
		// asserts that exactly one score was posted.
		Assert.Equal(Play.Game.HighestFloorLevelThisRound, LeaderboardService.GetScores(prefix + "topfloor").Single().Value);
		Assert.Equal(Play.Game.CoinsCollectedThisRound, LeaderboardService.GetScores(prefix + "topcoins").Single().Value);
		Assert.Single(LeaderboardService.GetScores(prefix + "alltimecoins"));

		Play.Press("PostGame/Panel/PlayAgain");
		Play.Press("BoosterSelect/Panel/StartGame");
		// In the next round a friend marker showing Ann's 30 is active beside the tower.
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(FriendScoreIndicator)).Cast<FriendScoreIndicator>(), marker => marker.gameObject.activeInHierarchy && marker.ScoreText.text == "30");
	}
}
