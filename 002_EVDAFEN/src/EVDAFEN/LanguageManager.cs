using System.Collections.Generic;
using EVDAFEN.JSON;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// The texts of the game by id, read once from the strings table "Strings" (a JSON object of
	/// id to text) among the game's resources.
	/// </summary>
	public class LanguageManager
	{
		private static LanguageManager _instance;

		public static LanguageManager Instance { get { if (_instance == null) _instance = new LanguageManager(); return _instance; } }

		private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

		private LanguageManager()
		{
			TextAsset table = Resources.Load("Strings", typeof(TextAsset)) as TextAsset;
			if (table == null)
			{
				Debug.LogWarning("No strings table");
				return;
			}
			foreach (KeyValuePair<string, JValue> entry in JValue.Decode(table.text).KeyValuePairs)
				_texts[entry.Key] = entry.Value;
		}

		/// <summary>
		/// The text of this id; an unknown id returns the id itself.
		/// </summary>
		public string GetText(string pId)
		{
			string text;
			return TryGetText(pId, out text) ? text : pId;
		}

		/// <summary>
		/// The text of this id with {0}, {1}... replaced by the arguments.
		/// </summary>
		public string GetText(string pId, params object[] pArgs)
		{
			return string.Format(GetText(pId), pArgs);
		}

		public bool TryGetText(string pId, out string pText)
		{
			return _texts.TryGetValue(pId, out pText);
		}
	}
}
