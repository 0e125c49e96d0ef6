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
	public void BuyingTheNextPowerupLevelTakesItsPriceAndSavesTheLevel()
	{
		MenuTestScene.Profile.GiveBonusCoins(100000);
		var page = MenuTestScene.MakePage<PowerupsTabPage>();
		var panel = MenuTestScene.Panels(page).First(p => p.Extra is PowerupDatabase.PowerupData);
		var powerup = (PowerupDatabase.PowerupData)panel.Extra;
		int coins = MenuTestScene.Profile.CoinBalance;

		panel.SendMessage("OnActionButtonClicked");

		Assert.Equal(coins - powerup.GetCoinCostForLevel(0), MenuTestScene.Profile.CoinBalance);
		string folder = Application.persistentDataPath;
		Engine.Reset();
		Application.persistentDataPath = folder;
		Assert.Equal(1, MenuTestScene.Profile.UpgradeInventory.GetLevel(powerup.UpgradeId));
	}

	[Fact]
	public void AnUnlockedPowerupStaysLockedUntilEveryPowerupIsUnlocked()
	{
		MenuTestScene.Profile.GiveBonusCoins(100000);
		var page = MenuTestScene.MakePage<PowerupsTabPage>();
		var panel = MenuTestScene.Panels(page).First(p => p.Extra is PowerupDatabase.PowerupData && !((PowerupDatabase.PowerupData)p.Extra).isTowerUpgrade);
		var powerup = (PowerupDatabase.PowerupData)panel.Extra;
		panel.SendMessage("OnActionButtonClicked");
		int coins = MenuTestScene.Profile.CoinBalance;

		panel.SendMessage("OnActionButtonClicked");

		Assert.Equal(coins, MenuTestScene.Profile.CoinBalance);
		Assert.Equal(1, MenuTestScene.Profile.UpgradeInventory.GetLevel(powerup.UpgradeId));
	}

	[Fact]
	public void BuyingABoosterInItsTabTakesItsPriceAndAddsItToTheStock()
	{
		MenuTestScene.Profile.GiveBonusCoins(100000);
		var page = MenuTestScene.MakePage<BoostersTabPage>();
		var panel = MenuTestScene.Panels(page).First(p => !((BoostersTabPage.Offer)p.Extra).IsPackageDeal);
		var booster = ((BoostersTabPage.Offer)panel.Extra).Booster;
		int coins = MenuTestScene.Profile.CoinBalance;
		int stock = MenuTestScene.Profile.BoosterInventory.GetCount(booster.Id);

		panel.SendMessage("OnActionButtonClicked");

		Assert.Equal(coins - booster.GetCoinCost(), MenuTestScene.Profile.CoinBalance);
		Assert.Equal(stock + 1, MenuTestScene.Profile.BoosterInventory.GetCount(booster.Id));
	}

	[Fact]
	public void BuyingAHatInTheClothesTabTakesItsPriceAndWearsIt()
	{
		MenuTestScene.Profile.GiveBonusCoins(100000);
		var page = MenuTestScene.MakePage<ClothesTabPage>();
		var panel = MenuTestScene.Panels(page).First(p => p.Extra is HatDatabase.HatData && !MenuTestScene.Profile.ClothingInventory.HasHat(((HatDatabase.HatData)p.Extra).Id));
		var hat = (HatDatabase.HatData)panel.Extra;
		int coins = MenuTestScene.Profile.CoinBalance;

		panel.SendMessage("OnActionButtonClicked");

		Assert.Equal(coins - hat.GetCoinCost(), MenuTestScene.Profile.CoinBalance);
		Assert.True(MenuTestScene.Profile.ClothingInventory.HasHat(hat.Id));
		Assert.Equal(hat.Id, MenuTestScene.Profile.GetCustomizationSettings().HatId);
	}

	[Fact]
	public void ACoinPackAnsweredUnpaidLeavesTheBalanceAndShowsTheFailure()
	{
		var page = MenuTestScene.MakePage<CoinsTabPage>();
		var panel = MenuTestScene.Panels(page).First(p => p.Extra is IAPDatabase.CoinPack);
		int coins = MenuTestScene.Profile.CoinBalance;

		panel.SendMessage("OnActionButtonClicked");
		Assert.True(page.LoadingOverlay.gameObject.activeSelf);
		MenuTestScene.Steps(30);

		Assert.Equal(coins, MenuTestScene.Profile.CoinBalance);
		Assert.False(page.LoadingOverlay.gameObject.activeSelf);
		Assert.Contains(Engine.Log, l => l.Contains("PopupManager: Error"));
	}
}
