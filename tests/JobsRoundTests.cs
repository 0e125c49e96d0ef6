/*
 * End-to-end tests that play rounds through key, tilt and touch input, as a player would. OnLanded
 * and Climb choose the next floor up as a target, and the arrow keys are set each frame toward its
 * centre. The player runs from wall to wall when no target suits or no new floor was reached for
 * two seconds. xUnit makes a new instance for each test, so this steering state starts fresh every
 * time.
 */
using System;
using System.Linq;
using EVDAFEN;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds played from the boot scene with the arrow keys, as a player would: the round, the rising
/// hazard and game over, pausing, and the records kept.
/// </summary>
[Collection("Engine")]
public class JobsRoundTests
{
	/// <summary>
	/// _direction is -1 for left, 0 for still and 1 for right. _bestFloor and _bestFloorTime record
	/// when the highest floor last rose, for the two-second stuck check.
	/// </summary>
	private int _direction = 1;
	private Floor _target;
	private int _bestFloor;
	private float _bestFloorTime;

	private static string Text(string pPath)
	{
		return GameObject.Find(pPath).GetComponent<tk2dTextMesh>().text;
	}

	/// <summary>From the Start screen (or the booster picker) into a round, until "Go!".</summary>
	private void StartRound()
	{
		// The same tower each time, whatever ran before.
		UnityEngine.Random.seed = 2;
		Play.Wait(1);
		// Play is pressed only from the Start screen; from elsewhere, such as after PlayAgain, the
		// picker is expected to be up already.
		if (Play.Screen == "Start")
			Play.Press("Start/Panel/Play");
		Play.Press("BoosterSelect/Panel/StartGame", 0);
		// The handler is added before the round runs, so the first landing already sets a target.
		Play.Game.Player.Movement.LandedOnFloor += OnLanded;
		Assert.True(Play.Until(() => Play.Screen == "Game" && Play.Game.IsGameRunning && Text("Countdown") == "GO!", 6));
	}

	private void OnLanded(Floor pFloor)
	{
		// The target is the first floor in the generator's list that has a width and lies more
		// than half a unit above the floor landed on.
		_target = Play.Game.LevelGenerator.Floors.FirstOrDefault(f => f.Width > 0 && f.Height > pFloor.Height + 0.5f);
	}

	/// <summary>
	/// Steers with the arrow keys until pCondition holds: heads for the next floor up, or runs from
	/// wall to wall for a long jump over a gap or when no new floor was reached for two seconds.
	/// </summary>
	private bool Climb(Func<bool> pCondition, float pSeconds)
	{
		return Play.Until(() => {
			var position = Play.Game.Player.Movement.Position;
			// A target more than 6 units below the player has been passed, so a new one is picked
			// from the player's own height.
			if (_target == null || _target.Height < position.y - 6)
				_target = Play.Game.LevelGenerator.Floors.FirstOrDefault(f => f.Width > 0 && f.Height > position.y + 0.5f);
			if (Play.Game.HighestFloorLevelThisRound != _bestFloor) {
				_bestFloor = Play.Game.HighestFloorLevelThisRound;
				_bestFloorTime = Time.time;
			}
			// Two seconds of Time.time without a new highest floor counts as stuck, which switches
			// to wall-to-wall running.
			bool stuck = Time.time > _bestFloorTime + 2;
			if (stuck || _target == null || _target.Height > position.y + 5 || !_target.IsInPlay) {
				// Past x 9 the player turns left and past -9 turns right; a stop (0) becomes left,
				// so the player keeps running.
				if (position.x > 9 || _direction == 0) _direction = -1;
				if (position.x < -9) _direction = 1;
			} else {
				// This steers to the target's centre and stops within a unit. For example, Left -3
				// and Right 5 give a centre of 1, and a player at 3.5 is 2.5 to its right, so the
				// left key is held.
				float x = (_target.Left + _target.Right) / 2;
				_direction = Math.Abs(x - position.x) < 1 ? 0 : Math.Sign(x - position.x);
			}
			Input.SetKey(KeyCode.RightArrow, _direction > 0);
			Input.SetKey(KeyCode.LeftArrow, _direction < 0);
			// Keys are set before the condition is checked, so the last keys set stay held after
			// Climb returns, until LetGo.
			return pCondition();
		}, pSeconds);
	}

	private void LetGo()
	{
		// Releasing both keys leaves the player standing still, so the rising hazard catches up.
		Input.SetKey(KeyCode.RightArrow, false);
		Input.SetKey(KeyCode.LeftArrow, false);
	}

	[Fact]
	public void TiltAndThenTouchChosenInTheSettingsSteerThePlayer()
	{
		Play.Boot();
		StartRound();
		var movement = Play.Game.Player.Movement;
		float x = movement.Position.x;
		// A tilt of 0.8 held for half a second must carry the player more than a unit to the
		// right.
		Input.SetTilt(0.8f);
		Play.Wait(0.5f);
		Input.SetTilt(0);
		Assert.True(movement.Position.x > x + 1);

		Play.Press("Game/Pause");
		Play.Press("Pause/Panel/Quit");
		Play.Press("Start/Panel/Settings");
		Play.Press("Settings/Panel/Touch");
		Play.Press("Settings/Panel/Back");
		StartRound();
		x = movement.Position.x;
		// A touch at a tenth of the screen width, on the left side, must move the player more than
		// a unit to the left.
		Input.SetTouch(UnityEngine.Screen.width * 0.1f, UnityEngine.Screen.height * 0.5f);
		Play.Wait(0.5f);
		Input.ReleaseTouch();
		Assert.True(movement.Position.x < x - 1);
	}

	[Fact]
	public void ARoundIsClimbedWithTheKeysAndCounted()
	{
		Play.Boot();
		StartRound();
		Assert.Equal(0, Play.Game.Player.Movement.Position.y);

		var multiplier = GameObject.Find("ScoreMultiplier").GetComponent<tk2dTextMesh>();
		bool sawMultiplier = false;
		int deleted = 0;
		Play.Game.LevelGenerator.FloorDeleted += f => deleted++;
		Assert.True(Climb(() => {
			// The multiplier is sampled every frame, so any moment above 1X during the climb
			// counts.
			sawMultiplier |= multiplier.text != "1X";
			return Play.Game.HighestFloorLevelThisRound >= 20 && Play.Game.CoinsCollectedThisRound > 0;
		}, 40), Play.Game.HighestFloorLevelThisRound + " " + Play.Game.CoinsCollectedThisRound + " " + Play.Screen);
		// One more frame lets the score and coin texts catch up with the round's values before
		// they are compared.
		Play.Wait(Play.Frame);

		Assert.True(sawMultiplier);
		Assert.Equal(TextUtility.FormatInteger(Play.Game.ScoreThisRound), Text("Score"));
		Assert.True(Play.Game.ScoreThisRound >= 200);
		Assert.Equal(TextUtility.FormatInteger(Play.Game.CoinsCollectedThisRound), Text("Coins"));
		Assert.True(Play.Game.TrackingCamera.transform.position.y > 80);
		// The lowest floor left being above 0 and the deleted counter both show that the bottom
		// floors were removed.
		Assert.True(Play.Game.LevelGenerator.Floors.First.Value.Height > 0);
		Assert.True(deleted > 0);
	}

	/// <summary>
	/// Stands still until the hazard catches the player, skips the rescue offer just before its timer
	/// would end it, and waits for the results: the skip ends the offer once.
	/// </summary>
	private void FallAndSkipTheRescue()
	{
		LetGo();
		Assert.True(Play.Until(() => Play.Screen == "Kickback", 30));
		// The skip comes 4.8 s into the offer, close to its timer. Counting only the log entries
		// written from here, exactly one Wings analytics entry must follow.
		Play.Wait(4.8f);
		int logged = Engine.Log.Count;
		Play.Press("Kickback/Panel/Skip");
		Assert.True(Play.Until(() => Play.Screen == GameContext.PostGameStateName, 10));
		Play.Wait(2);
		Assert.Single(Engine.Log.Skip(logged), l => l.StartsWith("Analytics: Wings"));
	}

	[Fact]
	public void TheHazardRisesSpeedsUpWithWarningsAndItsCatchEndsTheRoundWithTheResultsShown()
	{
		Play.Boot();
		StartRound();
		var warning = GameObject.Find("WarningSign/Text").GetComponent<tk2dTextMesh>();

		Assert.True(Climb(() => Play.Game.RisingDeathLine.IsRising, 20));
		Assert.Equal("HURRY UP!", warning.text);
		float speed = Play.Game.RisingDeathLine.CurrentSpeed;
		Assert.True(Climb(() => Play.Game.RisingDeathLine.CurrentSpeed > speed, 30));
		Assert.NotEqual("HURRY UP!", warning.text);

		FallAndSkipTheRescue();
		var panel = GameContext.PostGameStateName + "/Panel/";
		Assert.Equal(TextUtility.FormatInteger(Play.Game.ScoreThisRound), Text(panel + "Score"));
		Assert.Equal(TextUtility.FormatInteger(Play.Game.HighestFloorLevelThisRound), Text(panel + "Floor"));
		Assert.Equal(1, Play.Profile.Stats.GamesPlayed);
		Assert.Equal(Play.Game.HighestFloorLevelThisRound, Play.Profile.AlltimeHighestFloor);
	}

	[Fact]
	public void FloorsUnderTheCollapseLineBreakAndARoundWhoseRescueOfferExpiresEndsWithTheResults()
	{
		Play.Boot();
		StartRound();
		Assert.True(Climb(() => Play.Game.RisingDeathLine.IsRising, 20));
		Play.Wait(1);
		// The collapse height is read after a second of rising, then one frame is given for the
		// floors at or under it to drop out of play.
		float line = Play.Game.RisingDeathLine.FloorCollapseHeight;
		Play.Wait(Play.Frame);
		var under = Play.Game.LevelGenerator.Floors.Where(f => f.Height <= line).ToArray();
		Assert.NotEmpty(under);
		Assert.All(under, f => Assert.False(f.IsInPlay));

		LetGo();
		Assert.True(Play.Until(() => Play.Screen == "Kickback", 30));
		// No button is pressed here; the offer's own timer must lead to the results.
		Assert.True(Play.Until(() => Play.Screen == GameContext.PostGameStateName, 10));
		Assert.Equal(1, Play.Profile.Stats.GamesPlayed);
	}

	[Fact]
	public void TokensTakenInARoundAreOpenedOneByOneAfterItAndAnEarnedTrophyShowsItsNameWhenPressed()
	{
		Play.Boot();
		var rewards = ScriptableDatabase<RewardTokenDatabase>.Instance;
		var available = rewards.AvailableRewards;
		// Only the data's trophy reward: three tokens give the three trophies, the fourth its coins.
		rewards.AvailableRewards = available.Where(r => r.IsTrophy).ToArray();
		try
		{
			StartRound();
			Assert.True(Climb(() => Play.Game.RisingDeathLine.IsRising, 20));
			LetGo();
			var queue = GameObject.Find("RewardTokens").transform;
			// A token counts as shown once its scale is no longer zero.
			Func<int> shown = () => queue.Cast<Transform>().Count(t => t.localScale != Vector3.zero);
			for (int i = 1; i <= 4; i++)
			{
				var token = (RewardTokenPickup)UnityEngine.Object.Instantiate(Resources.Load<RewardTokenPickup>("Pickups/RewardToken"));
				token.ResetAndPlace(Play.Game, Play.Game.Player.Movement.Position, null);
				Play.Game.PickupGenerator.RegisterPickup(token);
				// Each new token must show within two seconds, so the shown count climbs 1, 2, 3,
				// 4.
				Assert.True(Play.Until(() => shown() == i, 2));
			}
			// Each token grows to full size, though the next came while it grew.
			Play.Wait(0.5f);
			Assert.All(queue.Cast<Transform>(), t => Assert.Equal(queue.GetComponent<RewardTokenQueue>().TokenScale, t.localScale));
			// Bonus coins are the balance above lifetime earnings; the fourth token must add 100
			// to them.
			int bonus = Play.Profile.CoinBalance - Play.Profile.LifetimeCoins;

			FallAndSkipTheRescue();
			Assert.Equal(0, shown());
			Assert.Equal(3, Play.Profile.CollectibleInventory.GetCollectibleCount());
			Assert.Equal(bonus + 100, Play.Profile.CoinBalance - Play.Profile.LifetimeCoins);

			Play.Press(GameContext.PostGameStateName + "/Panel/Continue");
			// The press waits three seconds for the popup to open before its text is read.
			Play.Press("Start/Panel/Trophies/Trophy02", 3);
			Assert.Equal("Message", Play.Menu.ActivePopup.Name);
			Assert.Equal("Ice Cube\nA trophy: the ice cube.", Text("Message/TalkingHead/Text"));
		}
		finally
		{
			rewards.AvailableRewards = available;
		}
	}

	[Fact]
	public void AQuitRoundStopsAndCreditsNoMoreCoins()
	{
		Play.Boot();
		StartRound();
		Assert.True(Climb(() => Play.Game.CoinsCollectedThisRound > 0, 30));
		Play.Press("Game/Pause");
		Play.Press("Pause/Panel/Quit");
		int balance = Play.Profile.CoinBalance;
		var player = Play.Game.Player;
		var position = player.Movement.Position;
		var coin = Play.Game.PickupGenerator.GenerateCoin(position);
		// Coins are credited straight through the collector after the quit, to show that a quit
		// round takes none.
		player.PickupCollector.OnCoinCollected(5);
		// A condition that never holds makes Climb steer for the full three seconds.
		Climb(() => false, 3);
		LetGo();
		Assert.Equal(position, player.Movement.Position);
		Assert.True(coin.CanBeTaken);
		Assert.Equal(balance, Play.Profile.CoinBalance);
	}

	[Fact]
	public void TheTouchControlsComeInWhenTheCountdownEndsInATouchRound()
	{
		Play.Boot();
		Play.Press("Start/Panel/Settings");
		Play.Press("Settings/Panel/Touch");
		Play.Press("Settings/Panel/Back");
		StartRound();
		Play.Wait(1);
		var controls = GameObject.Find("Game/OnScreenControls");
		// Once the countdown is over, the controls must have slid to their in-state position.
		Assert.Equal(controls.GetComponent<TransformBistate>().InState.Position, controls.transform.localPosition);
	}

	[Fact]
	public void ARoundPausesByButtonBackKeyOrTheApplicationAndResumesOrQuits()
	{
		Play.Boot();
		StartRound();
		Play.Wait(1);

		Play.Press("Game/Pause");
		Assert.Equal("Pause", Play.Screen);
		var position = Play.Game.Player.Movement.Position;
		Play.Wait(1);
		Assert.Equal(position, Play.Game.Player.Movement.Position);

		Play.Press("Pause/Panel/Resume");
		Assert.Equal("Game", Play.Screen);
		Assert.NotEqual(position, Play.Game.Player.Movement.Position);

		// A back key held for a second pauses once.
		int logged = Engine.Log.Count;
		// Escape held for a second must pause only once, shown by a single Screen_Pause analytics
		// entry.
		Play.Key(KeyCode.Escape, 1);
		Play.Wait(1);
		Assert.Equal("Pause", Play.Screen);
		Assert.Single(Engine.Log.Skip(logged), l => l.StartsWith("Analytics: Screen_Pause"));
		Play.Key(KeyCode.Escape);
		Play.Wait(1);
		Assert.Equal("Game", Play.Screen);

		Engine.SetApplicationPaused(true);
		Play.Wait(1);
		Assert.Equal("Pause", Play.Screen);
		Play.Press("Pause/Panel/Quit");
		Assert.Equal("Start", Play.Screen);
		// A quit round is not counted as played.
		Assert.Equal(0, Play.Profile.Stats.GamesPlayed);
	}

	[Fact]
	public void TheBestFloorIsKeptMarkedAndItsBreakingCelebrated()
	{
		Play.Boot();
		StartRound();
		Assert.True(Climb(() => Play.Game.HighestFloorLevelThisRound >= 5, 30));
		FallAndSkipTheRescue();
		int best = Play.Profile.AlltimeHighestFloor;
		Assert.Equal(Play.Game.HighestFloorLevelThisRound, best);
		// After a single round, the average floors per session equals that round's floor.
		Assert.Equal(best, Play.Profile.Stats.AverageFloorsPerSession);

		Play.Press(GameContext.PostGameStateName + "/Panel/PlayAgain");
		StartRound();
		var line = GameObject.Find("BestLine");
		// The best line sits 2.25 units above the best floor's height.
		Assert.Equal(Play.Game.TowerLayout.GetHeightAtFloorLevel(best) + 2.25f, line.transform.position.y);
		var popup = GameObject.Find("HighscorePopup").transform;
		Assert.True(popup.localPosition.y > 20);
		// The popup starts above 20 and must come down below 4.5 once the old best is passed, and
		// still be there a second later.
		Assert.True(Climb(() => popup.localPosition.y < 4.5f, 30));
		Assert.True(Play.Game.HighestFloorLevelThisRound > best);
		Play.Wait(1);
		Assert.True(popup.localPosition.y < 4.5f);
	}
}
