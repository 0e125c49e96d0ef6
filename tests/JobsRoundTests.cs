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
	private int _direction = 1;
	private Floor _target;

	private static string Text(string pPath)
	{
		return GameObject.Find(pPath).GetComponent<tk2dTextMesh>().text;
	}

	/// <summary>From the Start screen through the booster picker into a round, until "Go!".</summary>
	private void StartRound()
	{
		Play.Wait(1);
		Play.Press("Start/Panel/Play");
		Play.Press("BoosterSelect/Panel/StartGame", 0);
		Play.Game.Player.Movement.LandedOnFloor += OnLanded;
		Assert.True(Play.Until(() => Play.Screen == "Game" && Text("Countdown") == "GO!", 6));
	}

	private void OnLanded(Floor pFloor)
	{
		_target = Play.Game.LevelGenerator.Floors.FirstOrDefault(f => f.Width > 0 && f.Height > pFloor.Height + 0.5f);
	}

	/// <summary>
	/// Steers with the arrow keys until pCondition holds: heads for the next floor up, or runs from
	/// wall to wall for a long jump over a gap.
	/// </summary>
	private bool Climb(Func<bool> pCondition, float pSeconds)
	{
		return Play.Until(() => {
			var position = Play.Game.Player.Movement.Position;
			if (_target == null || _target.Height < position.y - 6)
				_target = Play.Game.LevelGenerator.Floors.FirstOrDefault(f => f.Width > 0 && f.Height > position.y + 0.5f);
			if (_target == null || _target.Height > position.y + 5 || !_target.IsInPlay) {
				if (position.x > 9 || _direction == 0) _direction = -1;
				if (position.x < -9) _direction = 1;
			} else {
				float x = (_target.Left + _target.Right) / 2;
				_direction = Math.Abs(x - position.x) < 1 ? 0 : Math.Sign(x - position.x);
			}
			Input.SetKey(KeyCode.RightArrow, _direction > 0);
			Input.SetKey(KeyCode.LeftArrow, _direction < 0);
			return pCondition();
		}, pSeconds);
	}

	private void LetGo()
	{
		Input.SetKey(KeyCode.RightArrow, false);
		Input.SetKey(KeyCode.LeftArrow, false);
	}

	[Fact]
	public void ARoundIsClimbedWithTheKeysAndCounted()
	{
		Play.Boot();
		StartRound();
		Assert.Equal(0, Play.Game.Player.Movement.Position.y);

		var multiplier = GameObject.Find("ScoreMultiplier").GetComponent<tk2dTextMesh>();
		bool sawMultiplier = false;
		Assert.True(Climb(() => {
			sawMultiplier |= multiplier.text != "1X";
			return Play.Game.HighestFloorLevelThisRound >= 30 && Play.Game.CoinsCollectedThisRound > 0;
		}, 40), Play.Game.HighestFloorLevelThisRound + " " + Play.Game.CoinsCollectedThisRound + " " + Play.Screen);
		Play.Wait(Play.Frame);

		Assert.True(sawMultiplier);
		Assert.Equal(TextUtility.FormatInteger(Play.Game.ScoreThisRound), Text("Score"));
		Assert.True(Play.Game.ScoreThisRound >= 300);
		Assert.Equal(TextUtility.FormatInteger(Play.Game.CoinsCollectedThisRound), Text("Coins"));
		Assert.True(Play.Game.TrackingCamera.transform.position.y > 100);
		Assert.True(Play.Game.LevelGenerator.Floors.First.Value.Height > 0);
	}
}
