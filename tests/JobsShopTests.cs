/*
 * Boots the full game and drives the shop, the wallet, trophies, the settings and the shown text
 * through presses and touches, then checks the profile and the screens. BootWithCoins starts a run
 * with a set balance, and Buy selects a shop row by caption and presses its action button. Item
 * and Text read back what is shown. The save tests boot twice into the same fresh folder, so the
 * second boot has to load what the first saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVDAFEN;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop, the wallet, trophies, saving and the screens' text, driven from the boot scene.
/// </summary>
[Collection("Engine")]
public class JobsShopTests
{
	/// <summary>A new run at the Start screen once it has tweened in, the wallet holding pCoins.</summary>
	private static void BootWithCoins(int pCoins, string pSaveFolder = null)
	{
		Play.Boot(pSaveFolder);
		Play.Profile.GiveBonusCoins(pCoins);
		// The one-second wait lets the Start screen finish tweening in before any press.
		Play.Wait(1);
	}

	private static ShopItemPanel Item(string pCaption)
	{
		// Only the active state's children are searched. First throws when no row shows that
		// caption.
		return Play.Menu.ActiveState.GetComponentsInChildren<ShopItemPanel>().First(p => p.Caption == pCaption);
	}

	/// <summary>Opens the shop row showing pCaption and presses its action button.</summary>
	private static ShopItemPanel Buy(string pCaption)
	{
		var panel = Item(pCaption);
		// The row is pressed first to select it, and half a second passes before its action button
		// is pressed. The panel is returned so callers can check its gauge, sub-caption or equip
		// icon.
		panel.GetComponent<tk2dButton>().Press();
		Play.Wait(0.5f);
		panel.ActionButton.Press();
		Play.Wait(1);
		return panel;
	}

	private static string Text(string pPath)
	{
		return GameObject.Find(pPath).GetComponent<tk2dTextMesh>().text;
	}

	[Fact]
	public void UpgradingAPowerupInTheShopTakesItsPriceAndFillsItsGauge()
	{
		BootWithCoins(1000);
		Play.Press("Start/Panel/Shop");

		var panel = Buy("COIN MAGNET");

		// 1000 coins less the magnet's 250 leaves 750. One active gauge segment followed by an
		// inactive one means level 1.
		Assert.Equal(750, Play.Profile.CoinBalance);
		Assert.Equal(LevelGaugeSegment.State.Active, panel.LevelGauge.Segments[0].CurrentState);
		Assert.Equal(LevelGaugeSegment.State.Inactive, panel.LevelGauge.Segments[1].CurrentState);
		Assert.Equal("Message", Play.Menu.ActivePopup.Name);

		// The tab's upgrade button: pressed, dragged off, back on and released.
		var upgrade = GameObject.Find("DebugUpgrade").GetComponent<UpgradePickupButton>();
		var events = new System.Collections.Generic.List<string>();
		upgrade.ButtonDownEvent += b => events.Add("down");
		upgrade.ButtonUpEvent += b => events.Add("up");
		// The button's screen position. Touching there, then at the screen origin off the button,
		// then there again, and finally releasing should give down, up, down, up.
		var point = upgrade.viewCamera.WorldToScreenPoint(upgrade.transform.position);
		foreach (var touch in new[] { point, Vector3.zero, point })
		{
			Input.SetTouch(touch.x, touch.y);
			Play.Wait(0.2f);
		}
		Input.ReleaseTouch();
		Play.Wait(0.2f);
		Assert.Equal(new[] { "down", "up", "down", "up" }, events);
	}

	[Fact]
	public void BoostersAndHatsAreBoughtWithCoinsAndAnOwnedHatIsWornAgainForFree()
	{
		BootWithCoins(10000);
		Play.Press("Start/Panel/Shop");
		Play.Press("MyStuff/Panel/Tabs/TabStrip/BoostersTab");
		Assert.Equal("Owned: 1", Buy("ROCKET").SubCaption);

		Play.Press("MyStuff/Panel/Tabs/TabStrip/ClothesTab");
		Buy("CAP");
		Assert.True(Buy("TOP HAT").IsEquipIconVisible);
		var cap = Buy("CAP");

		// 10000 coins less 8500 for the rocket, the cap and the top hat leaves 1500. The second
		// CAP buy costs nothing and puts the owned cap back on.
		Assert.Equal(1500, Play.Profile.CoinBalance);
		Assert.True(cap.IsEquipIconVisible);
		Assert.Equal("Cap", Play.Profile.GetCustomizationSettings().HatId);

		// A body mirrored before it is first built is built facing that way, its hat too.
		var body = new GameObject("Body").AddComponent<PlayerBodySprite>();
		// Mirroring is set before the first frame builds the body. All 4 of its animated sprites,
		// the hat among them, then have a negative x scale.
		body.IsMirrored = true;
		Play.Wait(Play.Frame);
		Assert.Equal(4, body.GetComponentsInChildren<tk2dAnimatedSprite>().Count(s => s.scale.x < 0));
	}

	[Fact]
	public void ACoinPackIsAnsweredUnpaidAndTheOutOfCoinsHintOpensTheCoinTab()
	{
		BootWithCoins(0);
		Play.Press("Start/Panel/Shop");
		Play.Press("MyStuff/Panel/Tabs/TabStrip/CoinsTab");
		Buy("BAG OF COINS");
		// With no store answering, the pack purchase ends in an error popup within 5 s, and
		// neither the balance nor the counter moves from 0.
		Assert.True(Play.Until(() => Engine.Log.Any(l => l.Contains("PopupManager: Error")), 5));
		Assert.Equal(0, Play.Profile.CoinBalance);
		Assert.Equal("0", Text("CoinCounter"));

		Play.Press("MyStuff/Panel/Tabs/TabStrip/BoostersTab");
		// With 0 coins, buying a booster opens the Message popup, whose first button switches the
		// shop to the coin tab.
		Buy("ROCKET");
		Play.Press("Message/Button1");

		Assert.Equal(MyStuffMenuState.CoinTabPageIndex, ((MyStuffMenuState)Play.Menu.ActiveState).TabbedContainer.TabStrip.ActiveTabIndex);
	}

	[Fact]
	public void TheWalletCountsUpTheCoinsOfARoundAndTheShopBadgeCountsWhatTheyBuy()
	{
		BootWithCoins(600);
		Assert.Equal("600", Text("CoinCounter"));

		Play.Press("Start/Panel/Play");
		Play.Press("BoosterSelect/Panel/StartGame", 4);
		var coin = UnityEngine.Object.FindObjectsOfType(typeof(CoinPickup)).Cast<CoinPickup>().First(c => c.gameObject.activeInHierarchy);
		// Moving the player onto an active coin collects it. The balance is read after the pickup,
		// and the player is then sent far below so the round ends.
		Play.Game.Player.Movement.Position = coin.transform.position;
		Play.Wait(0.2f);
		string balance = Play.Profile.CoinBalance.ToString();
		Play.Game.Player.Movement.Position = new Vector2(0, -50);

		Assert.True(Play.Until(() => Play.Screen == GameContext.PostGameStateName, 20));
		// The post-game counter first shows the old balance of 600 and then counts up to the new
		// one.
		Assert.True(Play.Until(() => Text("CoinCounter") == "600", 1));
		Assert.True(Play.Until(() => Text("CoinCounter") == balance, 3));
		// Stopped before its first coin lands, the animation counts no more.
		var animation = (PostgameCoinsAnimation)UnityEngine.Object.FindObjectOfType(typeof(PostgameCoinsAnimation));
		bool completed = false;
		animation.Completed += () => completed = true;
		// Stop is called straight after AnimateTo, so for 3 s neither Completed fires nor the
		// counter changes.
		animation.AnimateTo(Play.Profile.CoinBalance + 100);
		animation.Stop();
		Assert.False(Play.Until(() => completed || Text("CoinCounter") != balance, 3));
		Play.Press("PostGame/Panel/Continue");
		Assert.Equal("7", Text("Start/Panel/Shop/NotificationBall"));
		Assert.Equal(Vector3.one, GameObject.Find("Start/Panel/Shop/NotificationBall").transform.localScale);
	}

	[Fact]
	public void TheTrophyCaseShowsTheTrophiesTheSavedProfileOwns()
	{
		// A fresh folder per test keeps saves from other runs out.
		string folder = Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));
		Play.Boot(folder);
		Play.Profile.CollectibleInventory.GiveCollectible("Trophy02");
		// Saving before the second boot into the same folder is what lets the trophy be loaded.
		PlayerProfileRegistry.Instance.SaveProfiles();

		Play.Boot(folder);

		// A trophy the profile owns is fully opaque, and one it doesn't own is fully transparent.
		Assert.Equal(1f, GameObject.Find("Start/Panel/Trophies/Trophy02").GetComponent<tk2dSprite>().color.a);
		Assert.Equal(0f, GameObject.Find("Start/Panel/Trophies/Trophy01").GetComponent<tk2dSprite>().color.a);
	}

	[Fact]
	public void TheWalletUpgradesAndControlsAreKeptForTheNextRun()
	{
		string folder = Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));
		BootWithCoins(1000, folder);
		Play.Press("Start/Panel/Settings");
		Play.Press("Settings/Panel/Touch");
		Play.Press("Settings/Panel/Back");
		Play.Press("Start/Panel/Shop");
		Buy("COIN MAGNET");

		// The second boot reads the touch setting, the 750 balance and the magnet level back from
		// the folder.
		Play.Boot(folder);
		Play.Wait(1);

		Assert.Equal("750", Text("CoinCounter"));
		Play.Press("Start/Panel/Settings");
		Assert.True(GameObject.Find("Settings/Panel/Touch/Selected").activeSelf);
		Play.Press("Settings/Panel/Back");
		Play.Press("Start/Panel/Shop");
		Assert.Equal(LevelGaugeSegment.State.Active, Item("COIN MAGNET").LevelGauge.Segments[0].CurrentState);
	}

	/// <summary>The shown screen's (and popup's) text meshes that still show a string id in place of its text.</summary>
	private static string[] RawIds()
	{
		// ActivePopup can be null and is filtered out.
		var shown = new[] { Play.Menu.ActiveState, Play.Menu.ActivePopup }.Where(s => s != null);
		return shown.SelectMany(s => s.GetComponentsInChildren<tk2dTextMesh>()).Select(t => t.text)
			.Where(t => t != null && Regex.IsMatch(t, "^[a-z]+_[A-Za-z0-9_]+$")).ToArray();
	}

	[Fact]
	public void NoShownScreenShowsARawStringId()
	{
		Play.Boot();
		Play.Wait(1);
		var seen = new System.Collections.Generic.List<string>();
		// Records each raw id with the screen it was seen on, so a failure names the screen.
		Action look = () => seen.AddRange(RawIds().Select(t => Play.Screen + ": " + t));
		// look runs before every press, so each screen visited on this path is checked once.
		foreach (var path in new[] { "Start/Panel/Settings", "Settings/Panel/Credits", "Credits/Panel/Back", "Settings/Panel/Back",
			"Start/Panel/Stunts", "ActiveStunts/Panel/Back", "Start/Panel/Shop", "MyStuff/Panel/Tabs/TabStrip/BoostersTab",
			"MyStuff/Panel/Tabs/TabStrip/ClothesTab", "MyStuff/Panel/Tabs/TabStrip/CoinsTab", "MyStuff/Panel/Back", "Start/Panel/Play" })
		{
			look();
			Play.Press(path);
		}
		look();
		Play.Press("BoosterSelect/Panel/StartGame", 4);
		look();
		Play.Press("Game/Pause");
		look();
		Play.Press("Pause/Panel/Resume", 4);
		// A short rise, then a drop far below, ends the round so the post-game screen can be
		// checked.
		Play.Game.Player.Movement.Position = new Vector2(0, 40);
		Play.Wait(0.2f);
		Play.Game.Player.Movement.Position = new Vector2(0, -50);
		Assert.True(Play.Until(() => Play.Screen == GameContext.PostGameStateName, 20));
		Play.Wait(1);
		look();

		// Any entry in the form "Screen: id" means a text mesh was left showing its string id.
		Assert.Empty(seen);
	}
}
