/*
 * Tests that boot the program from the loading screen scene on a fresh save folder, registering
 * the scenes before the load, then step frames with Play's helpers.
 */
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
	public StartTests()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
		Scenes.Register();
		Application.LoadLevel("LoadingScreen");
	}

	[Fact]
	public void TheBootShowsTheLoadingScreenThenEntersTheStartScreen()
	{
		Engine.Step(Play.Frame);
		// After a single frame, the loaded level is already Game and the loading screen's content
		// object is gone.
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Null(GameObject.Find("LoadingScreenContent"));

		Play.Wait(3);

		Assert.Equal("Start", Play.Menu.ActiveState.Name);
	}

	[Fact]
	public void ButtonsAndTheBackKeySwitchScreensAndTheCoinCounterOpensTheCoinTab()
	{
		Play.Wait(3);
		GameObject.Find("Start/Panel/Settings").GetComponent<tk2dButton>().Press();
		Play.Wait(1);
		Assert.Equal("Settings", Play.Menu.ActiveState.Name);

		// Escape is held for one frame and then released, acting as the back key.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step(Play.Frame);
		Input.SetKey(KeyCode.Escape, false);
		Play.Wait(1);
		Assert.Equal("Start", Play.Menu.ActiveState.Name);

		GameObject.Find("CoinCounter").GetComponent<tk2dButton>().Press();
		Play.Wait(1);
		Assert.Equal("MyStuff", Play.Menu.ActiveState.Name);
		// The coin counter opens MyStuff with its starting tab set to the coin tab index.
		Assert.Equal(MyStuffMenuState.CoinTabPageIndex, ((MyStuffMenuState)Play.Menu.ActiveState).ActiveParameters.StartingTab);
	}
}
