using System.Reflection;
using EVDAFEN;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MenuKickbackTests
{
	public MenuKickbackTests()
	{
		MenuTestScene.Reset();
	}

	/// <summary>
	/// The player falls: returns whether the kickback offer held the fall.
	/// </summary>
	private static bool Fall(KickbackMenuState pKickback)
	{
		var args = new System.ComponentModel.CancelEventArgs();
		typeof(KickbackMenuState).GetMethod("OnPlayerFalling", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pKickback, new object[] { null, args });
		MenuTestScene.Steps(5);
		return args.Cancel;
	}

	[Fact]
	public void TheOfferTakesStockThenADoublingPriceThenExpiresIntoGameOver()
	{
		var menu = MenuTestScene.MakeMenu(("Start", typeof(StartMenuState)), ("Game", typeof(GamePseudoMenuState)), ("Kickback", typeof(KickbackMenuState)));
		var game = menu.StateContainer.GetComponentsInChildren<GamePseudoMenuState>(true)[0];
		var kickback = menu.StateContainer.GetComponentsInChildren<KickbackMenuState>(true)[0];
		var context = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Round"))).GetComponentInChildren<GameContext>();
		game.GameContext = kickback.GameContext = context;
		game.PauseButton = MenuTestScene.Bistate(game.transform);
		game.OnScreenControls = MenuTestScene.Bistate(game.transform);
		kickback.GameOverDetector = context.GameOverDetector;
		kickback.PriceTag = MenuTestScene.Add<tk2dTextMesh>(kickback.transform);
		kickback.StockTag = MenuTestScene.Add<tk2dTextMesh>(kickback.transform);
		kickback.ProgressBar = MenuTestScene.Add<ProgressBar>(kickback.transform);
		MenuTestScene.Start(menu);
		PlayerProfile profile = MenuTestScene.Profile;
		BoosterMetadata booster = ScriptableDatabase<BoosterDatabase>.Instance.GetBooster("Kickback");
		profile.GiveBonusCoins(10 * booster.CoinCost);
		profile.BoosterInventory.GiveBoosters("Kickback", 1);
		int coins = profile.CoinBalance;
		typeof(KickbackMenuState).GetMethod("OnGameStarting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(kickback, null);

		Assert.True(Fall(kickback));
		Assert.Equal("Kickback", menu.ActiveState.Name);
		kickback.SendMessage("OnRescueButton");
		MenuTestScene.Steps(20);
		Assert.Equal(0, profile.BoosterInventory.GetCount("Kickback"));
		Assert.Equal(coins, profile.CoinBalance);
		Assert.Equal("Game", menu.ActiveState.Name);

		Assert.True(Fall(kickback));
		kickback.SendMessage("OnRescueButton");
		MenuTestScene.Steps(20);
		Assert.Equal(coins - 2 * booster.CoinCost, profile.CoinBalance);

		Assert.True(Fall(kickback));
		MenuTestScene.Steps(10 * (int)Mathf.Max(1, LiveSettingsManager.Instance.KickbackTimer) + 10);
		Assert.Null(menu.ActiveState);
		Assert.False(Fall(kickback));
	}
}
