// Stands in for the engine's Debug: log lines go to the console and to Engine.Log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		private static void Write(string pLevel, object pMessage)
		{
			string line = pLevel + (pMessage == null ? "Null" : pMessage.ToString());
			Engine.Log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object pMessage)
		{
			Write("", pMessage);
		}

		public static void LogWarning(object pMessage)
		{
			Write("Warning: ", pMessage);
		}

		public static void LogError(object pMessage)
		{
			Write("Error: ", pMessage);
		}

		public static void LogException(Exception pException)
		{
			Write("Exception: ", pException);
		}

		/// <summary>Nothing is drawn.</summary>
		public static void DrawLine(Vector3 pStart, Vector3 pEnd, Color pColor)
		{
		}
	}
}
