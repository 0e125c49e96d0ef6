using System.Linq;
using EVDAFEN;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 5 to 7 (pickups and coins, special floors, tower layouts) through the program from its boot scene.
/// </summary>
[Collection("Engine")]
public class JobsTowerTests
{
	/// <summary>From the Start screen through the booster picker into a round, its countdown over.</summary>
	private static GameContext StartRound()
	{
		Play.Press("Start/Panel/Play");
		Play.Press("BoosterSelect/Panel/StartGame", 4);
		return Play.Game;
	}

	/// <summary>Drops the player onto the floor of pLevel, leaping up the generated floors until it is there.</summary>
	private static Floor DropOnto(GameContext pGame, int pLevel, float pX = float.NaN)
	{
		var layout = pGame.TowerLayout;
		while (true)
		{
			var floors = pGame.LevelGenerator.Floors.Where(f => f.Width > 0 && layout.GetFloorLevelAtHeight(f.OriginalHeight) <= pLevel);
			var floor = floors.Last();
			pGame.Player.Movement.Position = new Vector2(float.IsNaN(pX) ? (floor.Left + floor.Right) / 2 : pX, floor.Height + 0.5f);
			pGame.Player.Movement.Velocity = new Vector2(0, -10);
			Play.Wait(0.2f);
			if (layout.GetFloorLevelAtHeight(floor.OriginalHeight) == pLevel)
				return floor;
		}
	}

	/// <summary>Climbs until a T is in the tower above the player, then drops the player on the floor under it.</summary>
	private static Floor TakeNext<T>(GameContext pGame) where T : Pickup
	{
		T found;
		while ((found = pGame.PickupGenerator.Pickups.OfType<T>().FirstOrDefault(p => !p.HasBeenTaken && p.Position.y > pGame.Player.Movement.Position.y + 2)) == null)
			DropOnto(pGame, pGame.TowerLayout.GetFloorLevelAtHeight(pGame.LevelGenerator.Floors.Last.Value.OriginalHeight));
		return DropOnto(pGame, pGame.TowerLayout.GetFloorLevelAtHeight(found.Position.y - 1), found.Position.x);
	}

	[Fact]
	public void CoinsAndTheUmbrellaTakenInARoundReachTheSavedBalance()
	{
		Play.Boot();
		// The umbrella as bought in the shop: a power-up not bought is locked.
		Play.Profile.UpgradeInventory.SetLevel(Upgrades.Umbrella, 1);
		var game = StartRound();

		DropOnto(game, 9);
		Assert.Equal(3, game.CoinsCollectedThisRound);

		var umbrellaFloor = TakeNext<UmbrellaPickup>(game);
		Assert.True(Play.Until(() => game.Player.Movement.Position.y > umbrellaFloor.Height + 40, 3));

		Assert.True(Play.Until(() => Play.Screen == GameContext.PostGameStateName, 60));
		int coins = game.CoinsCollectedThisRound;
		// The balance also holds what reward tokens taken on the way gave.
		int balance = Play.Profile.CoinBalance;
		Play.Boot(Application.persistentDataPath);
		Assert.Equal(coins, Play.Profile.LifetimeCoins);
		Assert.Equal(balance, Play.Profile.CoinBalance);
	}

	[Fact]
	public void TheFirstGameClimbsTheTutorialFloorsAndTheNextTheBrandedTower()
	{
		Play.Boot();
		float started = 0;
		Play.Game.GameStarted += () => started = Time.time;
		var game = StartRound();
		Assert.IsType<TutorialTowerLayout>(game.TowerLayout);
		Assert.Equal(new[] { 20f, 0, 0 }, game.LevelGenerator.Floors.Take(3).Select(f => f.Width));
		Assert.Equal(-10, game.LevelGenerator.Floors.ElementAt(4).Left);
		// Climbing on just after the jump hint's delay ends the hint unshown.
		Play.Until(() => Time.time > started + 4.9f, 5);
		game.Player.Movement.Position = new Vector2(0, game.LevelGenerator.Floors.ElementAt(4).Height + 3);
		Play.Wait(1);
		Assert.False(game.HasSeenJumpTutorial);
		DropOnto(game, 4);
		Assert.True(Play.Until(() => Play.Screen == GameContext.PostGameStateName && !Play.Menu.IsSwitchingStates, 60));
		Play.Press("PostGame/Panel/PlayAgain");
		Play.Press("BoosterSelect/Panel/StartGame", 4);
		Assert.IsType<ZombieTowerLayout>(game.TowerLayout);
		Assert.Equal("City", game.LevelGenerator.Floors.First.Value.Skin.Id);
	}

	/// <summary>Climbs until a floor with a T on it is in the tower above the player.</summary>
	private static Floor Find<T>(GameContext pGame) where T : Behaviour
	{
		Floor found;
		while ((found = pGame.LevelGenerator.Floors.FirstOrDefault(f => f.GetComponent<T>() != null && f.GetComponent<T>().enabled && f.Height > pGame.Player.Movement.Position.y)) == null)
			DropOnto(pGame, pGame.TowerLayout.GetFloorLevelAtHeight(pGame.LevelGenerator.Floors.Last.Value.OriginalHeight));
		return found;
	}

	/// <summary>The highest the player gets within pSeconds.</summary>
	private static float Peak(GameContext pGame, float pSeconds)
	{
		float peak = pGame.Player.Movement.Position.y;
		Play.Until(() => (peak = Mathf.Max(peak, pGame.Player.Movement.Position.y)) < 0, pSeconds);
		return peak;
	}

	[Fact]
	public void HigherUpTheBrandedTowerFloorsMoveBounceAndBreak()
	{
		Play.Boot();
		// The same tower each time, whatever ran before.
		UnityEngine.Random.seed = 2;
		var game = StartRound();
		var layout = game.TowerLayout;

		var moving = Find<HorizontalMovingFloor>(game);
		float left = moving.Left;
		Play.Wait(0.5f);
		Assert.NotEqual(left, moving.Left);

		var ghost = Find<GhostFloor>(game);
		Assert.True(Play.Until(() => !ghost.IsSolid, 5));

		// Half a second after a standing jump from a plain floor the player is less than 6 up.
		var bumper = Find<BumperFloor>(game);
		DropOnto(game, layout.GetFloorLevelAtHeight(bumper.OriginalHeight));
		Assert.True(Peak(game, 0.5f) > bumper.Height + 10);

		var breaking = Find<BreakingFloor>(game);
		DropOnto(game, layout.GetFloorLevelAtHeight(breaking.OriginalHeight));
		Assert.True(breaking.IsDisintegrated);
	}

	[Fact]
	public void TheRocketPastFloor50MeetsACoinWallAndConfetti()
	{
		Play.Boot();
		Play.Profile.BoosterInventory.GiveBoosters("Shortcut250", 1);
		int milestone = 0;
		float height = 0;
		GameObject.Find("MilestoneDetector").GetComponent<MilestoneDetector>().MilestoneReached += (m, h) => { milestone = m; height = h; };
		Play.Press("Start/Panel/Play");
		Play.Press("BoosterSelect/Panel/Boosters/Shortcut250", Play.Frame);
		Play.Press("BoosterSelect/Panel/StartGame", Play.Frame);

		Assert.True(Play.Until(() => milestone > 0, 10));
		Assert.Equal(1, milestone);
		Assert.Equal(50, Play.Game.TowerLayout.GetFloorLevelAtHeight(height));
		// The confetti starts above the top of the view, to fall through it.
		var camera = Play.Game.TrackingCamera.GetComponentInChildren<Camera>();
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)).Cast<ParticleSystem>(), p => p.gameObject.activeInHierarchy && p.transform.position.y > camera.transform.position.y + camera.orthographicSize);
		// With the rocket the wall of coins is put at once across the milestone height.
		Assert.True(Play.Game.PickupGenerator.CoinPickups.Count(c => c.Position.y == height) >= 5);
	}
}
