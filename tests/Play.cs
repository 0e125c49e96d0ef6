using System;
using System.IO;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// Test helper for the job tests: runs the program from its boot scene as the host does (frames at a fixed
/// step, buttons pressed by name, keys held and released) and reads what the screens show.
/// </summary>
public static class Play
{
	public const float Frame = 1f / 30f;

	/// <summary>A new run on a new save folder (or pSaveFolder, to read an earlier run's saves), once the Start screen is in.</summary>
	public static void Boot(string pSaveFolder = null)
	{
		Engine.Reset();
		Application.persistentDataPath = pSaveFolder ?? Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));
		Scenes.Register();
		Application.LoadLevel("LoadingScreen");
		Until(() => Menu != null && Menu.ActiveState != null && Menu.ActiveState.Name == "Start" && !Menu.IsSwitchingStates, 10);
	}

	public static void Wait(float pSeconds)
	{
		for (float time = pSeconds; time > 0; time -= Frame)
			Engine.Step(Frame);
	}

	/// <summary>Steps frames until pCondition holds; false when pSeconds of game time pass first.</summary>
	public static bool Until(Func<bool> pCondition, float pSeconds)
	{
		for (float time = pSeconds; time > 0; time -= Frame)
		{
			if (pCondition())
				return true;
			Engine.Step(Frame);
		}
		return pCondition();
	}

	/// <summary>Presses the button at pPath (an object name or path), then lets pSeconds pass.</summary>
	public static void Press(string pPath, float pSeconds = 1)
	{
		var target = GameObject.Find(pPath);
		if (target == null)
			throw new ArgumentException("no object " + pPath);
		target.GetComponent<tk2dButton>().Press();
		Wait(pSeconds);
	}

	public static void Key(KeyCode pKey, float pHoldSeconds = Frame)
	{
		Input.SetKey(pKey, true);
		Wait(pHoldSeconds);
		Input.SetKey(pKey, false);
		Engine.Step(Frame);
	}

	public static MenuStateCollection Menu
	{
		get { return (MenuStateCollection)UnityEngine.Object.FindObjectOfType(typeof(MenuStateCollection)); }
	}

	public static string Screen
	{
		get { return Menu.ActiveState == null ? null : Menu.ActiveState.Name; }
	}

	public static GameContext Game
	{
		get { return (GameContext)UnityEngine.Object.FindObjectOfType(typeof(GameContext)); }
	}

	public static PlayerProfile Profile
	{
		get { return PlayerProfileRegistry.Instance.ActiveProfile; }
	}
}
