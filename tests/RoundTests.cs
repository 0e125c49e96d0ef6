/*
 * Tests of a round built from the round prefab and stepped at 1/30 second per frame. The
 * constructor instantiates the prefab and steps one frame before each test. StartRound then starts
 * a game with the context's next parameters and steps once more. DropOntoFloorAbove places the
 * player over a chosen floor and gives three frames for the landing.
 */
using System;
using System.IO;
using System.Linq;
using EVDAFEN;
using UnityEngine;
using Xunit;

/// <summary>
/// A round played through the real classes, from the round prefab the game scene uses.
/// </summary>
[Collection("Engine")]
public class RoundTests
{
	private const float Frame = 1f / 30f;
	/// <summary>
	/// Kept in a field so that the save test can point the reloaded engine back at the same folder.
	/// </summary>
	private readonly string _saveFolder = Path.Combine(Path.GetTempPath(), "round-tests-" + Guid.NewGuid());
	private GameContext _context;

	public RoundTests()
	{
		Engine.Reset();
		Application.persistentDataPath = _saveFolder;
		var round = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Round", typeof(GameObject)));
		_context = round.GetComponentInChildren<GameContext>();
		Engine.Step(Frame);
	}

	private void StartRound()
	{
		_context.StartGame(_context.NextGameParameters);
		Engine.Step(Frame);
	}

	private void Steps(int pCount)
	{
		for (int i = 0; i < pCount; i++)
			Engine.Step(Frame);
	}

	/// <summary>
	/// Drops the player onto the first floor with something to stand on at least pLevels above the
	/// last landing.
	/// </summary>
	private Floor DropOntoFloorAbove(int pLevels)
	{
		var layout = _context.TowerLayout;
		int from = layout.GetFloorLevelAtHeight(_context.Player.Movement.Position.y);
		// Floors of zero width are skipped, and the first floor whose level is at least pLevels
		// above the player's current level is picked.
		var floor = _context.LevelGenerator.Floors.First(f => f.Width > 0 && layout.GetFloorLevelAtHeight(f.OriginalHeight) >= from + pLevels);
		// The player starts half a unit above the floor's centre and falls at 10 units per second,
		// to land within the three steps.
		_context.Player.Movement.Position = new Vector2((floor.Left + floor.Right) / 2, floor.Height + 0.5f);
		_context.Player.Movement.Velocity = new Vector2(0, -10);
		Steps(3);
		return floor;
	}

	[Fact]
	public void ALandingTwoLevelsUpGivesACombo()
	{
		StartRound();
		var floor = DropOntoFloorAbove(2);

		int level = _context.TowerLayout.GetFloorLevelAtHeight(floor.OriginalHeight);
		Assert.Equal(2, _context.ScoreMultiplier);
		Assert.Equal(level, _context.HighestFloorLevelThisRound);
		// Score is level times 10 times the multiplier; for example, a landing at level 2 with
		// multiplier 2 gives 2 * 10 * 2 = 40.
		Assert.Equal(level * 10 * 2, _context.ScoreThisRound);
	}

	[Fact]
	public void ACoinTouchedIsTakenAndCounted()
	{
		StartRound();
		int balance = PlayerProfileRegistry.Instance.ActiveProfile.CoinBalance;
		_context.PickupGenerator.GenerateCoin(_context.Player.Movement.Position);
		Steps(2);

		Assert.True(_context.CoinsCollectedThisRound > 0);
		Assert.Equal(balance + _context.CoinsCollectedThisRound, PlayerProfileRegistry.Instance.ActiveProfile.CoinBalance);
	}

	[Fact]
	public void AStuntCompletedInARoundIsSaved()
	{
		Assert.True(PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress.HasActiveStunt("ReachFloor25"));
		StartRound();
		// The player is moved to the height of level 30, past 25, and DropOntoFloorAbove(0) then
		// lands on a floor at or above that level.
		_context.Player.Movement.Position = new Vector2(0, _context.TowerLayout.GetHeightAtFloorLevel(30));
		Steps(2);
		DropOntoFloorAbove(0);

		Engine.Reset();
		// The path is set again after the reset so that the profile is read from this test's
		// folder.
		Application.persistentDataPath = _saveFolder;
		Assert.Equal(1, PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress.GetCompleteCount("ReachFloor25"));
	}
}
