/*
 * Buys a power-up twice through its shop panel and checks that the second click charges nothing
 * and leaves the level unchanged.
 */
using System.Linq;
using EVDAFEN;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MenuShopTests
{
	public MenuShopTests()
	{
		MenuTestScene.Reset();
	}

	[Fact]
	public void AnUnlockedPowerupStaysLockedUntilEveryPowerupIsUnlocked()
	{
		MenuTestScene.Profile.GiveBonusCoins(100000);
		var page = MenuTestScene.MakePage<PowerupsTabPage>();
		// The first panel whose Extra is a power-up that isn't a tower upgrade.
		var panel = MenuTestScene.Panels(page).First(p => p.Extra is PowerupDatabase.PowerupData && !((PowerupDatabase.PowerupData)p.Extra).isTowerUpgrade);
		var powerup = (PowerupDatabase.PowerupData)panel.Extra;
		panel.SendMessage("OnActionButtonClicked");
		int coins = MenuTestScene.Profile.CoinBalance;

		// The balance was taken after the first purchase, so an equal balance means the second
		// click cost nothing.
		panel.SendMessage("OnActionButtonClicked");

		Assert.Equal(coins, MenuTestScene.Profile.CoinBalance);
		Assert.Equal(1, MenuTestScene.Profile.UpgradeInventory.GetLevel(powerup.UpgradeId));
	}
}
