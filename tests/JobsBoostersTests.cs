/*
 * End-to-end tests of the boosters, driven through Play by pressing buttons by their scene paths.
 * StartRound goes from the Start screen through the booster picker into a round. Each test boots,
 * stocks the profile with coins or boosters, then checks balances, stock counts and the round's
 * state against the costs and effects the data gives.
 */
using System.Linq;
using EVDAFEN;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 10 to 13 from the boot scene: the booster picker, the boosters in a round, the kickback offer
/// and the stunts.
/// </summary>
[Collection("Engine")]
public class JobsBoostersTests
{
	private static void PickBooster(string pId)
	{
		// A pick waits only a frame, while starting the game waits half a second for the round to
		// begin.
		Play.Press("BoosterSelect/Panel/Boosters/" + pId, Play.Frame);
	}

	/// <summary>From the Start screen through the booster picker into a round with pBoosters picked.</summary>
	private static void StartRound(params string[] pBoosters)
	{
		Play.Press("Start/Panel/Play");
		foreach (string id in pBoosters)
			PickBooster(id);
		Play.Press("BoosterSelect/Panel/StartGame", 0.5f);
	}

	[Fact]
	public void PickedBoostersArePaidWithCoinsOrStockAndTheRoundStartsWithThem()
	{
		Play.Boot();
		Play.Profile.GiveBonusCoins(1000);
		Play.Profile.BoosterInventory.GiveBoosters("QuickFix", 1);
		Play.Profile.BoosterInventory.GiveForcedUseBoosters("PowerShower", 1);
		int coins = Play.Profile.CoinBalance;

		// The forced-use booster is picked already: pressing it leaves it picked.
		StartRound("Coinucopia", "QuickFix", "PowerShower");

		Assert.Equal("Game", Play.Screen);
		// Coinucopia is the one pick with no stock, so a 500 coin drop is expected for it; coins
		// picked up in the round so far are added back.
		Assert.Equal(coins - 500 + Play.Game.CoinsCollectedThisRound, Play.Profile.CoinBalance);
		Assert.Equal(0, Play.Profile.BoosterInventory.GetCount("QuickFix"));
		Assert.Equal(0, Play.Profile.BoosterInventory.GetCount("PowerShower"));
		// The list is sorted, so the check does not depend on the order in which boosters were
		// enabled.
		Assert.Equal(new[] { "Coinucopia", "PowerShower", "QuickFix" }, Play.Game.CurrentGameParameters.EnabledBoosters.OrderBy(b => b));
		// Equal parameters, such as a copy, hash alike.
		Assert.Equal(Play.Game.CurrentGameParameters.GetHashCode(), Play.Game.CurrentGameParameters.Clone().GetHashCode());
	}

	[Fact]
	public void BoostersWorkInTheRound()
	{
		Play.Boot();
		foreach (string id in new[] { "Shortcut250", "Coinucopia", "PowerShower", "QuickFix" })
			Play.Profile.BoosterInventory.GiveBoosters(id, 1);
		float interval = Play.Game.RisingDeathLine.DifficultyIncreaseIntervalFactor;

		// A fixed seed gives the same tower each run, so the coin count and the floor reached do
		// not vary.
		UnityEngine.Random.seed = 1;
		StartRound("Shortcut250", "Coinucopia", "PowerShower", "QuickFix");
		// Without more coins these floors hold about one coin each; with it, two.
		Assert.True(Play.Game.PickupGenerator.CoinPickups.Count >= 1.5f * Play.Game.LevelGenerator.Floors.Count);
		Assert.True(GameObject.Find("Game/BoosterTray/booster_shortcut250").activeInHierarchy);
		Play.Wait(15);
		// After 15 seconds the shortcut's tray icon must be gone entirely, not just hidden.
		Assert.Null(GameObject.Find("Game/BoosterTray/booster_shortcut250"));

		Assert.True(Play.Game.HighestFloorLevelThisRound >= 200, "floor " + Play.Game.HighestFloorLevelThisRound);
		// One of the picked boosters is expected to stretch the difficulty interval by exactly
		// half.
		Assert.Equal(interval * 1.5f, Play.Game.RisingDeathLine.DifficultyIncreaseIntervalFactor);
		Assert.True(Play.Game.PickupGenerator.IsExtraPowerupSpawningEnabled);
	}

	[Fact]
	public void AFallOffersTheKickbackForStockThenCoinsThenItsTimerEndsTheRound()
	{
		Play.Boot();
		Play.Profile.GiveBonusCoins(5000);
		Play.Profile.BoosterInventory.GiveBoosters("Shortcut250", 1);
		Play.Profile.BoosterInventory.GiveBoosters("Kickback", 1);
		int coins = Play.Profile.CoinBalance;
		StartRound("Shortcut250");

		// The test waits for the menu to finish switching, so the Rescue button is live when it is
		// pressed.
		Assert.True(Play.Until(() => Play.Screen == "Kickback" && !Play.Menu.IsSwitchingStates, 60));
		float height = Play.Game.Player.Movement.Position.y;
		Play.Press("Kickback/Panel/Rescue", 3);
		Assert.Equal("Game", Play.Screen);
		// The first rescue uses up the stocked Kickback and must lift the player more than 20
		// units.
		Assert.Equal(0, Play.Profile.BoosterInventory.GetCount("Kickback"));
		Assert.True(Play.Game.Player.Movement.Position.y > height + 20);

		Assert.True(Play.Until(() => Play.Screen == "Kickback" && !Play.Menu.IsSwitchingStates, 60));
		Play.Press("Kickback/Panel/Rescue");
		// With no stock left, the second rescue costs 2000 coins.
		Assert.Equal(coins + Play.Game.CoinsCollectedThisRound - 2000, Play.Profile.CoinBalance);

		Assert.True(Play.Until(() => Play.Screen == "Kickback" && !Play.Menu.IsSwitchingStates, 60));
		// Four seconds in, the offer is still up; within five more seconds its timer ends the
		// round.
		Play.Wait(4);
		Assert.Equal("Kickback", Play.Screen);
		Assert.True(Play.Until(() => Play.Screen == GameContext.PostGameStateName, 5));
	}

	[Fact]
	public void StuntsAreBoughtOutCashedInShownBeforeARoundAndKeptWithTheirProgress()
	{
		Play.Boot();
		string folder = Application.persistentDataPath;
		Play.Profile.GiveBonusCoins(1000);
		int coins = Play.Profile.CoinBalance;

		Play.Press("Start/Panel/Stunts");
		Assert.Equal("ActiveStunts", Play.Screen);
		Play.Press("ActiveStunts/Panel/Stunt1/BuyoutButton");
		Assert.Equal("BuyoutStunt", Play.Screen);
		// The buyout costs 150 and cashing in the stunt pays 100, hence -150 + 100.
		Play.Press("BuyoutStunt/Panel/Yes", 2);
		Assert.Equal("StuntCashin", Play.Screen);
		Assert.Equal(coins - 150 + 100, Play.Profile.CoinBalance);
		Play.Press("StuntCashin/Panel/Continue");
		Assert.Equal("ActiveStunts", Play.Screen);
		Assert.True(GameObject.Find("ActiveStunts/Panel/Stunt3").activeSelf);
		string[] stunts = Play.Profile.StuntsProgress.ActiveStuntIds.ToArray();

		// Booting from the same folder reloads the saved profile, so the completed stunt and the
		// active list must come back.
		Play.Boot(folder);
		Assert.Equal(1, Play.Profile.StuntsProgress.GetCompleteCount("ReachFloor25"));
		Assert.Equal(stunts, Play.Game.StuntManager.ActiveStunts.Select(s => s.Id));
		// Reloaded from the profile, the stunts are made anew and the old ones go.
		Play.Game.StuntManager.Reload();
		// The test waits a frame before counting the stunt components.
		Play.Wait(Play.Frame);
		Assert.Equal(stunts.Length, Play.Game.StuntManager.GetComponentsInChildren<Stunt>().Length);
		StartRound();
		Play.Wait(1);
		Assert.StartsWith(Enumerable.First(Play.Game.StuntManager.ActiveStunts).GetFormattedName(), GameObject.Find("PregameStuntInfo/Text").GetComponent<tk2dTextMesh>().text);

		// The coin is placed where the player stands, so it is collected without steering.
		Play.Game.PickupGenerator.GenerateCoin(Play.Game.Player.Movement.Position);
		Play.Until(() => Play.Game.IsGameRunning, 5);
		int collected = Play.Game.CoinsCollectedThisRound;
		Assert.True(collected > 0);
		Play.Press("Game/Pause");
		Play.Press("Pause/Panel/Quit");
		Play.Boot(folder);
		// Progress made in a round that was quit is still saved.
		Assert.Equal(collected, Play.Profile.StuntsProgress.GetStuntProgress("CollectCoins100"));
	}
}
