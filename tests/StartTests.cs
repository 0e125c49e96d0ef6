using System;
using System.IO;
using EVDAFEN;
using UnityEngine;
using Xunit;

/// <summary>
/// The program from its boot scene, driven as the host drives it: frames at a fixed step and buttons
/// pressed by name.
/// </summary>
[Collection("Engine")]
public class StartTests
{
	private const float Frame = 1f / 30f;

	public StartTests()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
		Scenes.Register();
		Application.LoadLevel("LoadingScreen");
	}

	private static void Wait(float pSeconds)
	{
		for (float time = pSeconds; time > 0; time -= Frame)
			Engine.Step(Frame);
	}

	private static MenuStateCollection Menu
	{
		get { return (MenuStateCollection)UnityEngine.Object.FindObjectOfType(typeof(MenuStateCollection)); }
	}

	[Fact]
	public void TheBootShowsTheLoadingScreenThenEntersTheStartScreen()
	{
		Engine.Step(Frame);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Null(GameObject.Find("LoadingScreenContent"));

		Wait(3);

		Assert.Equal("Start", Menu.ActiveState.Name);
	}

	[Fact]
	public void ButtonsAndTheBackKeySwitchScreensAndTheCoinCounterOpensTheCoinTab()
	{
		Wait(3);
		GameObject.Find("Start/Panel/Settings").GetComponent<tk2dButton>().Press();
		Wait(1);
		Assert.Equal("Settings", Menu.ActiveState.Name);

		Input.SetKey(KeyCode.Escape, true);
		Engine.Step(Frame);
		Input.SetKey(KeyCode.Escape, false);
		Wait(1);
		Assert.Equal("Start", Menu.ActiveState.Name);

		GameObject.Find("CoinCounter").GetComponent<tk2dButton>().Press();
		Wait(1);
		Assert.Equal("MyStuff", Menu.ActiveState.Name);
		Assert.Equal(MyStuffMenuState.CoinTabPageIndex, ((MyStuffMenuState)Menu.ActiveState).ActiveParameters.StartingTab);
	}

	[Fact]
	public void ARoundStartedFromTheMenuEndsOnAFallAndShowsItsResults()
	{
		Wait(3);
		var context = (GameContext)UnityEngine.Object.FindObjectOfType(typeof(GameContext));
		// The death line starts above the player, so the round's first frames are its fall.
		context.RisingDeathLine.StartingHeight = 5;
		GameObject.Find("Start/Panel/Play").GetComponent<tk2dButton>().Press();
		Wait(1);
		GameObject.Find("BoosterSelect/Panel/StartGame").GetComponent<tk2dButton>().Press();
		Wait(1);
		Assert.Equal("Kickback", Menu.ActiveState.Name);

		Wait(8);

		Assert.True(context.IsGameOver);
		Assert.Equal(GameContext.PostGameStateName, Menu.ActiveState.Name);
		Assert.Equal(1, PlayerProfileRegistry.Instance.ActiveProfile.Stats.GamesPlayed);
	}
}
