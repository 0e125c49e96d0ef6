// Stands in for the engine's Application: platform facts, the save folder, links and level loading.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>This machine's platform; the host may set another.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The save folder; the host and the tests point it at a folder of their own.</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "EVDAFEN");

		public static string dataPath
		{
			get { return AppContext.BaseDirectory; }
		}

		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>There is no browser: the address is logged.</summary>
		public static void OpenURL(string pUrl)
		{
			Debug.Log("OpenURL " + pUrl);
		}

		/// <summary>Replaces the scene with the level registered under this name, at the end of the frame.</summary>
		public static void LoadLevel(string pName)
		{
			Engine.RequestLevel(pName, false);
		}

		public static void LoadLevelAdditive(string pName)
		{
			Engine.RequestLevel(pName, true);
		}
	}
}
