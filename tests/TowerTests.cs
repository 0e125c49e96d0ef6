/*
 * Tests of tower layouts queried directly by height, and of rounds built from the round prefab
 * with a chosen layout. StartRound instantiates the prefab and steps one frame before starting the
 * game, then steps two more. The pickup tests instantiate pickup prefabs from Resources at the
 * player's position, register them with the pickup generator and step frames for the touch. Each
 * test gets its own temporary save folder, so upgrades bought in one test do not carry into
 * another.
 */
using System;
using System.IO;
using System.Linq;
using EVDAFEN;
using UnityEngine;
using Xunit;

/// <summary>
/// The tower of a round: the layouts' floors, the level generator, floors back from their pool,
/// pickups on touch, treasure chests and the skin that ships as an asset bundle.
/// </summary>
[Collection("Engine")]
public class TowerTests
{
	private const float Frame = 1f / 30f;
	/// <summary>
	/// This is the height between consecutive floor levels that the layout assertions expect.
	/// </summary>
	private const float FloorSpacing = 4.71f;

	public TowerTests()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tower-tests-" + Guid.NewGuid());
	}

	private static GameContext StartRound(ITowerLayout pLayout)
	{
		var round = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Round", typeof(GameObject)));
		var context = round.GetComponentInChildren<GameContext>();
		Engine.Step(Frame);
		context.StartGame(new GameParameters(pLayout));
		Steps(2);
		return context;
	}

	private static void Steps(int pCount)
	{
		for (int i = 0; i < pCount; i++)
			Engine.Step(Frame);
	}

	[Fact]
	public void TheArcadeLayoutMapsLevelsToHeightsAndDescribesItsFloors()
	{
		var layout = new ArcadeModeTowerLayout { StartFloor = 20 };

		// 3 * 4.71 - 0.05 = 14.08 is about 2.99 spacings up, and it still counts as level 23 (20 +
		// 3), so a height just short of a floor maps to that floor.
		Assert.Equal(23, layout.GetFloorLevelAtHeight(3 * FloorSpacing - 0.05f));
		Assert.Equal(3 * FloorSpacing, layout.GetHeightAtFloorLevel(23), 3);
		Assert.Equal(20, layout.GetFloorDescription(0).WidthInSegments);
		// Levels 21 and 22 return the shared missing-floor instance, so the start floor is
		// followed by two levels with no floor.
		Assert.Same(MissingFloorDescription.StaticInstance, layout.GetFloorDescription(FloorSpacing));
		Assert.Same(MissingFloorDescription.StaticInstance, layout.GetFloorDescription(2 * FloorSpacing));
		Assert.Equal(20, layout.GetFloorDescription(layout.GetHeightAtFloorLevel(50)).WidthInSegments);
		Assert.InRange(layout.GetFloorDescription(layout.GetHeightAtFloorLevel(30)).WidthInSegments, 7, 15);
		Assert.Equal("Stone", layout.GetSkinAtHeight(0));
		Assert.Equal("Snow", layout.GetSkinAtHeight(layout.GetHeightAtFloorLevel(150)));
	}

	[Fact]
	public void TheTempleLayoutSchedulesATreasureFloorAfterTheStart()
	{
		var layout = new TempleTowerLayout();
		// Descriptions for levels 0 to 24, read by height.
		var floors = Enumerable.Range(0, 25).Select(l => layout.GetFloorDescription(l * FloorSpacing)).ToArray();
		int first = Array.FindIndex(floors, d => d is TreasureFloorDescription);

		// The first treasure floor falls at a level from 10 to 24, and it has its own skin and a
		// width of three segments.
		Assert.InRange(first, 10, 24);
		Assert.Equal("Treasure", floors[first].Skin);
		Assert.Equal(3, floors[first].WidthInSegments);
		Assert.Equal("Jungle", layout.GetSkinAtHeight(0));
		Assert.Equal("Shrine", layout.GetSkinAtHeight(layout.GetHeightAtFloorLevel(100)));
	}

	[Fact]
	public void TheZombieLayoutChangesSkinEveryHundredFloors()
	{
		var layout = new ZombieTowerLayout();

		// Level 100 converts to a height and back to 100 unchanged.
		Assert.Equal(100, layout.GetFloorLevelAtHeight(layout.GetHeightAtFloorLevel(100)));
		Assert.Equal("City", layout.GetSkinAtHeight(0));
		Assert.Equal("Crypt", layout.GetSkinAtHeight(layout.GetHeightAtFloorLevel(100)));
		// City at both 0 and 400 shows that the skins cycle instead of stopping at the last one.
		Assert.Equal("City", layout.GetSkinAtHeight(layout.GetHeightAtFloorLevel(400)));
		Assert.Equal(20, layout.GetFloorDescription(0).WidthInSegments);
	}

	[Fact]
	public void TheTutorialScriptsTheFirstFloorsAndThenDefersToItsLayout()
	{
		var layout = new TutorialTowerLayout(new ArcadeModeTowerLayout());

		// The tutorial gives its own descriptions at levels 1, 3 and 4, but at level 50 and for
		// heights it matches the wrapped arcade layout.
		Assert.Same(MissingFloorDescription.StaticInstance, layout.GetFloorDescription(FloorSpacing));
		Assert.Equal(8, layout.GetFloorDescription(3 * FloorSpacing).WidthInSegments);
		Assert.Equal(12, layout.GetFloorDescription(4 * FloorSpacing).WidthInSegments);
		Assert.Equal(20, layout.GetFloorDescription(layout.GetHeightAtFloorLevel(50)).WidthInSegments);
		Assert.Equal(layout.GetHeightAtFloorLevel(30), new ArcadeModeTowerLayout().GetHeightAtFloorLevel(30));
	}

	[Fact]
	public void TheLevelGeneratorKeepsFloorsInOrderAndRecyclesThemBelowTheLowBound()
	{
		var context = StartRound(new ArcadeModeTowerLayout());
		var generator = context.LevelGenerator;
		var first = generator.Floors.First.Value;

		Assert.True(generator.Floors.Count > 5);
		// Heights must be in ascending order, and original levels must run 0, 1, 2 and so on with
		// no gaps.
		Assert.Equal(generator.Floors.Select(f => f.Height).OrderBy(h => h), generator.Floors.Select(f => f.Height));
		Assert.Equal(Enumerable.Range(0, generator.Floors.Count), generator.Floors.Select(f => f.OriginalLevel));

		// A low bound half a unit under level 5 leaves levels 0 to 4 below it, so after one step
		// the list starts at level 5 and the old first floor is inactive.
		generator.LowBound = 5 * FloorSpacing - 0.5f;
		Steps(1);

		Assert.Equal(5, generator.Floors.First.Value.OriginalLevel);
		Assert.False(first.gameObject.activeSelf);
	}

	[Fact]
	public void AFloorBackFromItsPoolIsSolidWholeAndWithoutItsSpecialBehaviours()
	{
		var context = StartRound(new ArcadeModeTowerLayout());
		var skin = BrandingManifest<IcyTowerBranding>.Instance.GenericFloors.GetSpecialFloorSkin("Bumper");
		var generator = new PoolingFloorGenerator(skin);
		var floor = generator.GenerateFloor(3, "");
		floor.Setup(context, new Vector2(0, 10 * FloorSpacing), 3, skin);
		// The floor gets bumper behaviours, is made unsolid and is broken, so the checks after
		// recycling show that each of these is reset.
		new BumperFloorDescription(3).PostCreate(floor);
		Steps(1);
		floor.IsSolid = false;
		floor.Break();

		generator.RecycleFloor(floor);
		var again = generator.GenerateFloor(3, "");

		// The pool hands back the same object that was just recycled.
		Assert.Same(floor, again);
		Assert.Empty(again.GetComponents<SpecialFloorBehavior>());
		Assert.True(again.IsSolid);
		Assert.True(again.IsInPlay);
		// The three segments' widths add back up to 3, so the floor is whole again.
		Assert.Equal(3, again.SegmentMetadata.Sum(m => m.Width));
	}

	[Fact]
	public void APickupIsTakenOnTouch()
	{
		var context = StartRound(new ArcadeModeTowerLayout());
		int tokens = 0;
		context.Player.PickupCollector.CollectedRewardToken += () => tokens++;
		// The token is placed on the player, so the next two steps bring the touch that collects
		// it.
		var token = (RewardTokenPickup)UnityEngine.Object.Instantiate(Resources.Load("Pickups/RewardToken", typeof(RewardTokenPickup)));
		token.ResetAndPlace(context, context.Player.Movement.Position, null);
		context.PickupGenerator.RegisterPickup(token);
		Steps(2);

		Assert.Equal(1, tokens);
		Assert.Empty(context.PickupGenerator.Pickups);
	}

	[Fact]
	public void AnUmbrellaNotBoughtIsLockedAndStaysUntaken()
	{
		var context = StartRound(new ArcadeModeTowerLayout());
		var umbrella = (UmbrellaPickup)UnityEngine.Object.Instantiate(Resources.Load("Pickups/Umbrella", typeof(UmbrellaPickup)));
		umbrella.ResetAndPlace(context, context.Player.Movement.Position, null);
		context.PickupGenerator.RegisterPickup(umbrella);
		Steps(2);

		// This fresh profile has no umbrella upgrade set, so the pickup shows its locked style and
		// grants no power.
		Assert.True(umbrella.HasLockedStyle);
		Assert.False(umbrella.HasBeenTaken);
		Assert.Empty(context.Player.ActivePowers);
	}

	[Fact]
	public void ABoughtMagnetPullsInACoinOutOfReach()
	{
		var context = StartRound(new ArcadeModeTowerLayout());
		// The magnet level is set after the round starts but before the pickup is touched.
		PlayerProfileRegistry.Instance.ActiveProfile.UpgradeInventory.SetLevel(Upgrades.Magnet, 1);
		var magnet = (MagnetPickup)UnityEngine.Object.Instantiate(Resources.Load("Pickups/Magnet", typeof(MagnetPickup)));
		magnet.ResetAndPlace(context, context.Player.Movement.Position, null);
		context.PickupGenerator.RegisterPickup(magnet);
		// The coin is 5 units to the side, outside the touch range, and it must be pulled in
		// within 30 frames, one second of game time.
		context.PickupGenerator.GenerateCoin(context.Player.Movement.Position + new Vector2(5, 0));
		Steps(30);

		Assert.Equal(1, context.CoinsCollectedThisRound);
	}

	[Fact]
	public void ATreasureFloorPaysOnce()
	{
		var context = StartRound(new ArcadeModeTowerLayout());
		int coins = 0;
		context.Player.PickupCollector.CollectedCoin += v => coins++;
		var floor = context.LevelGenerator.Floors.Last.Value;
		new TreasureFloorDescription(0).PostCreate(floor);
		Steps(1);

		floor.OnPlayerLandedOn(context.Player);
		// The second landing must not pay again, so one treasure and one coin are counted.
		floor.OnPlayerLandedOn(context.Player);
		Steps(15);

		Assert.Equal(1, context.TreasureCounter);
		Assert.Equal(1, coins);
	}

	[Fact]
	public void TheSkinShippedAsAnAssetBundleLoads()
	{
		var loader = new TowerSkinLoader();
		TowerSkinManifest skin = null;
		// The bundle is read from its file:// address in the background.
		for (int i = 0; i < 200 && skin == null; i++) {
			skin = loader.GetSkin("Forest");
			Engine.Step(Frame);
			// Each try also sleeps 5 ms of real time, so 200 tries give the background read at
			// least one second.
			System.Threading.Thread.Sleep(5);
		}

		Assert.NotNull(skin);
		Assert.Equal("Forest", skin.Id);
		Assert.NotNull(new TowerPieceGenerator(skin).GenerateBackground());
	}
}
