/*
 * Tests of the post-game social pane and the beat-friend popup, each built by hand from empty
 * objects instead of prefabs. The sign-in and friends, each with a floor score, are set up through
 * Facebook calls the tests make. MakePane wires the pane while its root is inactive and activates
 * the root only at the end, so the components first run with every field set. The popup test
 * raises the round's private events by reflection and sets the highest floor through its property,
 * stepping a tenth of a second between changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EVDAFEN;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SocialTests
{
	/// <summary>
	/// A minimal menu state whose back action does nothing, giving the pane a state to belong to.
	/// </summary>
	private class PostGameState : MenuState
	{
		protected override void OnBack()
		{
		}
	}

	private readonly tk2dFontData _font;

	public SocialTests()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "social-tests-" + Guid.NewGuid().ToString("N"));
		_font = new GameObject("Font").AddComponent<tk2dFontData>();
		_font.lineHeight = 1;
		// A one-character font with unit line height and unit advance is enough for the text
		// meshes to lay out.
		_font.chars = new[] { new tk2dFontChar { advance = 1 } };
	}

	private T Child<T>(string pName, Transform pParent) where T : Component
	{
		var go = new GameObject(pName);
		go.transform.parent = pParent;
		return go.AddComponent<T>();
	}

	private tk2dTextMesh Text(string pName, Transform pParent)
	{
		var mesh = Child<tk2dTextMesh>(pName, pParent);
		mesh.font = _font;
		return mesh;
	}

	private MeshRenderer Portrait(Transform pParent)
	{
		var portrait = Child<MeshRenderer>("Portrait", pParent);
		portrait.sharedMaterial = new Material("Portrait");
		return portrait;
	}

	/// <summary>
	/// The post-game screen's social pane as the scene wires it, with a tray of rows one unit apart
	/// and three rows seen at once.
	/// </summary>
	private PostgameSocialPane MakePane()
	{
		var root = new GameObject("PostGame");
		root.SetActive(false);
		var pane = root.AddComponent<PostgameSocialPane>();
		pane.MenuState = root.AddComponent<PostGameState>();

		var icon = new GameObject("Icon").AddComponent<LeaderboardFriendIcon>();
		icon.NameText = Text("Name", icon.transform);
		icon.ScoreText = Text("Score", icon.transform);
		icon.Portrait = Portrait(icon.transform);
		icon.Marker = new GameObject("Marker");
		icon.Marker.transform.parent = icon.transform;
		icon.MaxWidth = 10;
		var placement = new GameObject("Placement").AddComponent<LeaderboardFriendPlacement>();
		placement.PlacementText = Text("Text", placement.transform);

		var tray = Child<LeaderboardTray>("Tray", root.transform);
		tray.IconPrefab = icon;
		tray.PlacementPrefab = placement;
		tray.Container = Child<DraggableContainer>("Container", tray.transform);
		tray.LoadingSpinner = Child<LoadingSpinner>("Spinner", tray.transform);
		tray.CantConnectText = Text("CantConnect", tray.transform);
		tray.ApertureSize = 3;
		tray.Spacing = 1;
		pane.LeaderboardTray = tray;

		pane.PlzConnectPane = Child<Transform>("PlzConnect", root.transform).gameObject;
		pane.PlzConnectRewardsContainer = Child<Transform>("Rewards", pane.PlzConnectPane.transform).gameObject;
		pane.PlzConnectCoinRewardText = Text("Coins", pane.PlzConnectRewardsContainer.transform);
		pane.PlzConnectButton = Child<Transform>("Button", pane.PlzConnectPane.transform).gameObject;
		root.SetActive(true);
		return pane;
	}

	[Fact]
	public void AConnectedPlayerSeesFriendsRankedByFloorScrolledToTheirOwnRow()
	{
		Facebook.SignIn("me", "Me");
		Facebook.AddFriend("a", "Ann", 5, null);
		Facebook.AddFriend("b", "Bob", 20, null);
		Facebook.AddFriend("c", "Cid", 12, null);
		Facebook.AddFriend("d", "Dee", 30, null);
		Facebook.AddFriend("e", "Eve", 25, null);
		var profile = PlayerProfileRegistry.Instance.ActiveProfile;
		profile.IsConnectedToFacebook = true;
		profile.AlltimeHighestFloor = 15;
		var pane = MakePane();

		// Entering the state with null parameters is the only action before the tray's rows are
		// read.
		pane.MenuState.GoToState(null);

		var rows = pane.LeaderboardTray.Container.GetComponentsInChildren<LeaderboardFriendIcon>();
		// The player's own 15 is ranked among the friends' floors, highest first: 30, 25, 20, 15,
		// 12, 5.
		Assert.Equal(new[] { "30", "25", "20", "15", "12", "5" }, rows.Select(r => r.ScoreText.text));
		// Only the player's row has its marker active, and its name reads "ME" although the
		// sign-in name is "Me".
		Assert.Equal(new[] { "ME" }, rows.Where(r => r.Marker.activeSelf).Select(r => r.NameText.text));
		// The player's row is the fourth of six, one unit apart, in a three-row aperture; the
		// container is checked at y 1 to three decimal places.
		Assert.Equal(1f, pane.LeaderboardTray.Container.transform.localPosition.y, 3);
		Assert.False(pane.PlzConnectPane.activeSelf);
	}

	/// <summary>
	/// Raises an event of the round (GameContext, HighscoreDetector) as the round itself would.
	/// </summary>
	private static void Raise(object pSource, string pEvent)
	{
		((Action)pSource.GetType().GetField(pEvent, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pSource))();
	}

	[Fact]
	public void AFriendPassedAfterBreakingTheRecordIsAnnouncedOnce()
	{
		Facebook.SignIn("me", "Me");
		Facebook.AddFriend("a", "Ann", 4, null);
		var round = new GameObject("Round");
		round.SetActive(false);
		var context = Child<GameContext>("GameContext", round.transform);
		var detector = Child<HighscoreDetector>("HighscoreDetector", round.transform);
		var go = new GameObject("BeatFriendPopup");
		go.SetActive(false);
		var bistate = go.AddComponent<TransformBistate>();
		bistate.InState = new TransformBistate.State();
		bistate.OutState = new TransformBistate.State { Position = new Vector3(0, 10, 0) };
		bistate.ExtraStates = new TransformBistate.State[0];
		var popup = go.AddComponent<BeatFriendPopup>();
		popup.GameContext = context;
		popup.HighscoreDetector = detector;
		popup.Portrait = Portrait(go.transform);
		popup.Text = Text("Text", go.transform);
		popup.MaximumTextWidth = 100;
		go.SetActive(true);
		PropertyInfo floor = typeof(GameContext).GetProperty("HighestFloorLevelThisRound");

		Raise(context, "GameStarting");
		floor.SetValue(context, 3);
		Engine.Step(0.1f);
		// The round starts at floor 3 and the record is broken; the floor then reaches 5, passing
		// Ann's 4, and this is the step expected to announce her.
		Raise(detector, "HighscoreBroken");
		floor.SetValue(context, 5);
		Engine.Step(0.1f);
		string announced = popup.Text.text;
		// Clearing the text lets the later assertion show that reaching floor 6, with no other
		// friend left to pass, announces nothing new.
		popup.Text.text = "";
		floor.SetValue(context, 6);
		Engine.Step(0.1f);

		Assert.Equal(LanguageManager.Instance.GetText("ig_beat_friend", "Ann"), announced);
		Assert.Equal("", popup.Text.text);
		// y 0 matches the in state's default position, not the out state's y of 10.
		Assert.Equal(0f, go.transform.localPosition.y);
	}
}
