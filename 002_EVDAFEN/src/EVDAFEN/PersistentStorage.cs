using System.Collections.Generic;
using System.IO;
using EVDAFEN.JSON;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// A named store of string values by key. A persistent store is kept in the file
	/// "<name>.json" under Application.persistentDataPath (a JSON object of strings), read when the
	/// store is made and written by Save; a non-persistent one lives in memory only.
	/// </summary>
	public class PersistentStorage
	{
		private readonly string _name;
		private readonly bool _persistent;
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public PersistentStorage(string pName, bool pPersistent = true)
		{
			_name = pName;
			_persistent = pPersistent;
			if (_persistent && File.Exists(FilePath))
			{
				foreach (KeyValuePair<string, JValue> entry in JValue.Decode(File.ReadAllText(FilePath)).KeyValuePairs)
					_values[entry.Key] = entry.Value;
			}
		}

		private string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, _name + ".json"); }
		}

		/// <summary>
		/// An existing value is only replaced when pOverwrite is true.
		/// </summary>
		public void Set(string pKey, string pValue, bool pOverwrite)
		{
			if (pOverwrite || !_values.ContainsKey(pKey))
				_values[pKey] = pValue;
		}

		/// <summary>
		/// The value under this key, or pDefault when there is none.
		/// </summary>
		public string Get(string pKey, string pDefault = null)
		{
			string value;
			return _values.TryGetValue(pKey, out value) ? value : pDefault;
		}

		/// <summary>
		/// A copy of every key and value.
		/// </summary>
		public Dictionary<string, string> GetAll()
		{
			return new Dictionary<string, string>(_values);
		}

		public void Save()
		{
			if (!_persistent)
				return;
			JValue json = JValue.EmptyObject;
			foreach (KeyValuePair<string, string> entry in _values)
				json.Add(entry.Key, entry.Value);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, json.Encode());
		}

		/// <summary>
		/// Empties the store and removes its file.
		/// </summary>
		public void Delete()
		{
			_values.Clear();
			if (_persistent && File.Exists(FilePath))
				File.Delete(FilePath);
		}
	}
}
