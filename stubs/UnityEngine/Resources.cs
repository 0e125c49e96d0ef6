// Stands in for the engine's Resources, ScriptableObject and TextAsset. Assets are the data files under
// Engine.ResourcesFolder: a .txt file is a TextAsset; a .json file is a ScriptableObject (its fields) or
// a prefab (a GameObject tree: name, active, layer, tag, position, rotation, scale, components,
// children). A field that holds an asset names its resource path; "#" or "#Child/Path" names an object
// inside the same prefab. Art that has no file is a blank placeholder named by its path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}

	public class TextAsset : Object
	{
		private readonly string _text;

		internal TextAsset(string pText)
		{
			_text = pText;
		}

		public string text
		{
			get { return _text; }
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		// The folder of the asset bundle being loaded from, or null for the resources folder.
		private static string sBundleFolder;

		static Resources()
		{
			Engine.Resetting += sCache.Clear;
		}

		public static Object Load(string pPath)
		{
			return Load(pPath, typeof(Object));
		}

		public static T Load<T>(string pPath) where T : Object
		{
			return (T)Load(pPath, typeof(T));
		}

		/// <summary>Loads the asset at this path as the given type; null when there is none. Same path, same object.</summary>
		public static Object Load(string pPath, Type pType)
		{
			string file = new[] { ".json", ".txt", "" }.Select(e => Path.Combine(sBundleFolder ?? Engine.ResourcesFolder, pPath + e)).FirstOrDefault(File.Exists);
			if (file == null)
				return null;
			bool wantsText = pType == typeof(TextAsset) || (pType == typeof(Object) && !file.EndsWith(".json"));
			string key = Key(pPath) + (wantsText ? "|text" : "");
			Object asset;
			if (!sCache.TryGetValue(key, out asset))
			{
				string text = File.ReadAllText(file);
				asset = wantsText ? new TextAsset(text) : LoadJson(pPath, JObject.Parse(text), pType);
				if (asset != null)
					asset.name = Path.GetFileName(pPath);
				sCache[key] = asset;
			}
			if (asset is GameObject && typeof(Component).IsAssignableFrom(pType))
				return ((GameObject)asset).GetComponent(pType);
			return pType.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>Loads an asset of an asset bundle, a folder laid out as the resources folder; its asset fields name assets of the bundle.</summary>
		internal static Object LoadFromBundle(string pFolder, string pPath, Type pType)
		{
			string saved = sBundleFolder;
			sBundleFolder = pFolder;
			try
			{
				return Load(pPath, pType);
			}
			finally
			{
				sBundleFolder = saved;
			}
		}

		private static string Key(string pPath)
		{
			return sBundleFolder == null ? pPath : sBundleFolder + "|" + pPath;
		}

		/// <summary>An asset field's value: a resource, or a blank placeholder for art that has no file.</summary>
		private static Object LoadReference(string pPath, Type pType)
		{
			var asset = Load(pPath, pType);
			bool isArt = !typeof(GameObject).IsAssignableFrom(pType) && !typeof(Component).IsAssignableFrom(pType)
				&& !typeof(ScriptableObject).IsAssignableFrom(pType) && pType != typeof(TextAsset) && !pType.IsAbstract;
			if (asset == null && isArt)
			{
				string key = Key(pPath) + "|" + pType.Name;
				if (!sCache.TryGetValue(key, out asset))
				{
					asset = (Object)Activator.CreateInstance(pType, true);
					asset.name = pPath;
					sCache[key] = asset;
				}
			}
			if (asset == null)
				Debug.LogWarning("No asset " + pType.Name + " at " + pPath);
			return asset;
		}

		private static Object LoadJson(string pPath, JObject pJson, Type pType)
		{
			var typeName = (string)pJson["type"];
			bool isPrefab = pJson["components"] != null || pJson["children"] != null
				|| typeof(GameObject).IsAssignableFrom(pType) || typeof(Component).IsAssignableFrom(pType);
			Engine.BeginAssets();
			try
			{
				if (isPrefab)
				{
					var objects = new List<KeyValuePair<Component, JObject>>();
					var root = CreateTree(pJson, null, objects);
					sCache[Key(pPath)] = root;
					foreach (var pair in objects)
						Fill(pair.Key, pair.Value, root);
					return root;
				}
				var type = typeName != null ? Engine.FindType(typeName) : pType;
				if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
					return null;
				var asset = (Object)Activator.CreateInstance(type, true);
				sCache[Key(pPath)] = asset;
				Fill(asset, pJson, null);
				return asset;
			}
			finally
			{
				Engine.EndAssets();
			}
		}

		private static GameObject CreateTree(JObject pJson, Transform pParent, List<KeyValuePair<Component, JObject>> pObjects)
		{
			var go = new GameObject((string)pJson["name"] ?? "");
			go._activeSelf = (bool?)pJson["active"] ?? true;
			go.layer = (int?)pJson["layer"] ?? 0;
			go.tag = (string)pJson["tag"] ?? "Untagged";
			var t = go.transform;
			if (pParent != null)
				t.SetParent(pParent, false);
			if (pJson["position"] != null)
				t.localPosition = (Vector3)ReadValue(pJson["position"], typeof(Vector3), null);
			if (pJson["rotation"] != null)
				t.localEulerAngles = (Vector3)ReadValue(pJson["rotation"], typeof(Vector3), null);
			if (pJson["scale"] != null)
				t.localScale = (Vector3)ReadValue(pJson["scale"], typeof(Vector3), null);
			var listed = new List<Component>();
			foreach (JObject c in (pJson["components"] as JArray ?? new JArray()))
			{
				var type = Engine.FindType((string)c["type"]);
				// A component that RequireComponent already added is the one listed.
				var component = go._components.FirstOrDefault(x => x.GetType() == type && !listed.Contains(x)) ?? go.AddComponent(type);
				listed.Add(component);
				pObjects.Add(new KeyValuePair<Component, JObject>(component, c));
			}
			foreach (JObject child in (pJson["children"] as JArray ?? new JArray()))
				CreateTree(child, t, pObjects);
			return go;
		}

		private static void Fill(object pTarget, JObject pJson, GameObject pRoot)
		{
			var fields = Cloner.SerializedFields(pTarget.GetType());
			foreach (var property in pJson.Properties())
			{
				if (property.Name == "type")
					continue;
				var field = fields.FirstOrDefault(f => f.Name == property.Name);
				if (field != null)
				{
					field.SetValue(pTarget, ReadValue(property.Value, field.FieldType, pRoot));
					continue;
				}
				var setter = pTarget.GetType().GetProperty(property.Name);
				if (setter != null && setter.CanWrite)
					setter.SetValue(pTarget, ReadValue(property.Value, setter.PropertyType, pRoot));
				else
					Debug.LogWarning(pTarget.GetType().Name + " has no field " + property.Name);
			}
		}

		private static object ReadValue(JToken pToken, Type pType, GameObject pRoot)
		{
			if (pToken.Type == JTokenType.Null)
				return null;
			if (typeof(Object).IsAssignableFrom(pType))
			{
				string path = (string)pToken;
				if (!path.StartsWith("#"))
					return LoadReference(path, pType);
				var target = path.Length == 1 ? pRoot.transform : pRoot.transform.Find(path.Substring(1));
				if (target == null)
					throw new FormatException("No object " + path + " in prefab " + pRoot.name);
				return pType == typeof(GameObject) ? target.gameObject : (object)target.GetComponent(pType);
			}
			if (pType.IsArray)
			{
				var items = ((JArray)pToken).Select(item => ReadValue(item, pType.GetElementType(), pRoot)).ToArray();
				var array = Array.CreateInstance(pType.GetElementType(), items.Length);
				Array.Copy(items, array, items.Length);
				return array;
			}
			if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(pType);
				foreach (var item in (JArray)pToken)
					list.Add(ReadValue(item, pType.GetGenericArguments()[0], pRoot));
				return list;
			}
			if (pToken is JArray && pType.IsValueType)
			{
				// A struct written as a list of its fields' values, in order: [x, y, z].
				object value = Activator.CreateInstance(pType);
				var fields = Cloner.SerializedFields(pType);
				for (int i = 0; i < fields.Length && i < ((JArray)pToken).Count; i++)
					fields[i].SetValue(value, ReadValue(pToken[i], fields[i].FieldType, pRoot));
				return value;
			}
			if (pToken is JObject && pType != typeof(string) && !typeof(IDictionary).IsAssignableFrom(pType))
			{
				object value = Activator.CreateInstance(pType, true);
				Fill(value, (JObject)pToken, pRoot);
				return value;
			}
			return pToken.ToObject(pType);
		}
	}
}
