namespace EVDAFEN
{
	using UnityEngine;

	/// <summary>
	/// A stripped-down debugging class meant to replace Unity's Debug class where leveling is desirable.
	/// </summary>
	public static class uDebug
	{
		/// <summary>
		/// Types of logging
		/// </summary>
		public enum Level
		{
			/// <summary>
			/// Critical levle
			/// </summary>
			CRITICAL = 0,
			
			/// <summary>
			/// Error
			/// </summary>
			ERROR,
			
			/// <summary>
			/// Warning
			/// </summary>
			WARNING,
			
			/// <summary>
			/// Informative
			/// </summary>
			INFO,
			
			/// <summary>
			/// Debugging
			/// </summary>
			DEBUG
		}

		/// <summary>
		/// Set log level
		/// </summary>
		/// <param name='pLevel'>
		/// The level.
		/// </param>
		public static void SetLevel(Level pLevel)
		{
		}
		
		/// <summary>
		/// Sends a warning level log
		/// </summary>
		/// <param name='text'>
		/// Text to send
		/// </param>
		/// <param name='pParam'>
		/// Parameters to load into the string.
		/// </param>
		public static void Warning(string text, params object[] pParam)
		{
			// No level filtering happens here; every call reaches Log.
			Log(Level.WARNING, text, pParam);
		}
		
		/// <summary>
		/// Sends an informative log
		/// </summary>
		/// <param name='text'>
		/// Text to send
		/// </param>
		/// <param name='pParam'>
		/// Parameters to load into the string.
		/// </param>
		public static void Info(string text, params object[] pParam)
		{
			Log(Level.INFO, text, pParam);
		}
		
		/// <summary>
		/// Sends an error log
		/// </summary>
		/// <param name='text'>
		/// Text to send
		/// </param>
		/// <param name='pParam'>
		/// Parameters to load into the string.
		/// </param>
		public static void Error(string text, params object[] pParam)
		{
			Log(Level.ERROR, text, pParam);
		}
		
		/// <summary>
		/// Log the specified text at the given level.
		/// </summary>
		/// <param name='level'>
		/// Level of log.
		/// </param>
		/// <param name='text'>
		/// Text to log.
		/// </param>
		/// <param name='pParameters'>
		/// Parameters to load into log.
		/// </param>
		public static void Log(Level level, string text, params object[] pParameters)
		{
			// Every level goes through Debug.Log, so warnings and errors show as plain logs tagged
			// like "(WARNING)". Text is always a format string: literal braces must be doubled, or
			// string.Format throws.
			UnityEngine.Debug.Log(string.Format("({0}) {1}", level, string.Format(text, pParameters)));
		}
	}

	/// <summary>
	/// Same shape as W3iAdapter.OnPause, which treats false as resume.
	/// </summary>
	public delegate void ApplicationPauseHandler(bool pOnPause);
}
