// The host: plays the engine's part for the game. It boots the loading screen scene, steps frames at a
// fixed time step and feeds input from a script of timed lines (a file argument or standard input).
using System;
using System.Globalization;
using System.IO;
using EVDAFEN;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;

	public static int Main(string[] pArgs)
	{
		string saveFolder = pArgs.Length > 1 ? pArgs[1] : Path.Combine(Path.GetTempPath(), "EVDAFEN-" + Guid.NewGuid().ToString("N"));
		TextReader script = pArgs.Length > 0 && pArgs[0] != "-" ? new StreamReader(pArgs[0]) : Console.In;
		Application.persistentDataPath = saveFolder;
		Screen.SetResolution(480, 800, true);
		using (var server = new GameServer.SettingsServer(Path.Combine(AppContext.BaseDirectory, "LiveSettings.json")))
		{
			LiveSettingsManager.SettingsURL = server.URL;
			Scenes.Register();
			Application.LoadLevel("LoadingScreen");
			Engine.Step(FrameTime);
			string line;
			while ((line = script.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
					continue;
				if (words[0] == "quit")
					break;
				Run(words);
			}
			Engine.Reset();
		}
		return 0;
	}

	static void Run(string[] pWords)
	{
		switch (pWords[0])
		{
			case "wait":
				for (float time = float.Parse(pWords[1], CultureInfo.InvariantCulture); time > 0; time -= FrameTime)
					Engine.Step(FrameTime);
				break;
			case "press":
				var target = GameObject.Find(pWords[1]);
				var button = target == null ? null : target.GetComponent<tk2dButton>();
				if (button == null)
					Console.WriteLine("no button " + pWords[1]);
				else
					button.Press();
				Engine.Step(FrameTime);
				break;
			case "key":
				Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), pWords[1], true), pWords[2] == "down");
				Engine.Step(FrameTime);
				break;
			case "tilt":
				Input.SetTilt(float.Parse(pWords[1], CultureInfo.InvariantCulture));
				break;
			case "touch":
				Input.SetTouch(float.Parse(pWords[1], CultureInfo.InvariantCulture), float.Parse(pWords[2], CultureInfo.InvariantCulture));
				Engine.Step(FrameTime);
				break;
			case "release":
				Input.ReleaseTouch();
				Engine.Step(FrameTime);
				break;
			case "pause":
			case "resume":
				Engine.SetApplicationPaused(pWords[0] == "pause");
				Engine.Step(FrameTime);
				break;
			case "print":
				Console.WriteLine(Describe());
				break;
			default:
				Console.WriteLine("unknown command " + pWords[0]);
				break;
		}
	}

	/// <summary>What a screen would show: the active menu state, the round's counters and the coin balance, then
	/// the shown texts of the active screen and popup, one line each.</summary>
	public static string Describe()
	{
		var menus = UnityEngine.Object.FindObjectOfType(typeof(MenuStateCollection)) as MenuStateCollection;
		var game = UnityEngine.Object.FindObjectOfType(typeof(GameContext)) as GameContext;
		string screen = menus != null && menus.ActiveState != null ? menus.ActiveState.Name : "-";
		if (menus != null && menus.ActivePopup != null)
			screen += " + " + menus.ActivePopup.Name;
		string round = game == null ? "" : string.Format(" score {0} floor {1} coins {2}", game.ScoreThisRound, game.HighestFloorLevelThisRound, game.CoinsCollectedThisRound);
		string texts = "";
		foreach (var state in menus == null ? new MenuState[0] : new[] { menus.ActiveState, menus.ActivePopup })
		{
			foreach (var text in state == null ? new tk2dTextMesh[0] : state.GetComponentsInChildren<tk2dTextMesh>())
			{
				// Only a text within the interface camera's view, with its renderer on and not scaled to nothing, is on screen.
				var at = GameObject.Find("_Interface Camera").GetComponent<Camera>().WorldToViewportPoint(text.transform.position);
				var scale = text.transform.lossyScale;
				if (!string.IsNullOrEmpty(text.text) && at.x >= 0 && at.x <= 1 && at.y >= 0 && at.y <= 1 && text.renderer.enabled && scale.x != 0 && scale.y != 0)
					texts += "\n  " + text.transform.parent.name + "/" + text.name + ": " + text.text.Replace("\n", " ");
			}
		}
		return "screen " + screen + round + " balance " + PlayerProfileRegistry.Instance.ActiveProfile.CoinBalance + texts;
	}
}
