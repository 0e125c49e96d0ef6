// Stands in for the engine's GameObject: a named holder of components in the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _dontDestroyOnLoad;
		/// <summary>A loaded prefab or other asset: never in the scene, never sent messages.</summary>
		internal bool _isAsset;
		/// <summary>
		/// Unlike the engine, which reports an error for a layer outside 0 to 31, this plain field
		/// takes any number.
		/// </summary>
		public int layer;
		/// <summary>
		/// This field takes any string, unlike the engine, which throws when the tag is not defined
		/// in its tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string pName, params Type[] pComponents)
		{
			name = pName;
			_isAsset = Engine.LoadingAssets;
			Engine.AddObject(this);
			AddComponentInternal(typeof(Transform));
			foreach (var type in pComponents)
				AddComponent(type);
		}

		public Transform transform
		{
			get { return (Transform)_components[0]; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return !_isAsset && ActiveInTree; }
		}

		/// <summary>Whether this object and every parent are set active, scene object or not.</summary>
		internal bool ActiveInTree
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					if (!t.gameObject._activeSelf)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool pValue)
		{
			if (_activeSelf == pValue)
				return;
			bool wasActive = activeInHierarchy;
			_activeSelf = pValue;
			Engine.OnActiveChanged(this, wasActive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string pClassName)
		{
			return AddComponent(Engine.FindType(pClassName));
		}

		public Component AddComponent(Type pType)
		{
			if (pType == typeof(Transform))
				return transform;
			foreach (RequireComponent require in pType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type0) == null)
					AddComponent(require.m_Type0);
			}
			var component = AddComponentInternal(pType);
			Engine.OnComponentAdded(component);
			return component;
		}

		private Component AddComponentInternal(Type pType)
		{
			var component = (Component)Activator.CreateInstance(pType, true);
			component._gameObject = this;
			_components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type pType)
		{
			foreach (var c in _components)
			{
				if (pType.IsInstanceOfType(c) && !c._destroyed)
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();
		}

		public Component[] GetComponents(Type pType)
		{
			return _components.Where(c => pType.IsInstanceOfType(c) && !c._destroyed).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			var all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool pIncludeInactive)
		{
			return GetComponentsInChildren(typeof(T), pIncludeInactive).Cast<T>().ToArray();
		}

		public Component[] GetComponentsInChildren(Type pType, bool pIncludeInactive = false)
		{
			var result = new List<Component>();
			CollectComponents(transform, pType, pIncludeInactive, result);
			return result.ToArray();
		}

		private static void CollectComponents(Transform pTransform, Type pType, bool pIncludeInactive, List<Component> pResult)
		{
			var go = pTransform.gameObject;
			if (!pIncludeInactive && !go.ActiveInTree)
				return;
			pResult.AddRange(go.GetComponents(pType));
			foreach (var child in pTransform._children.ToArray())
				CollectComponents(child, pType, pIncludeInactive, pResult);
		}

		public void SendMessage(string pMethodName, object pValue = null, SendMessageOptions pOptions = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.SendMessage(this, pMethodName, pValue) && pOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + pMethodName + " has no receiver!");
		}

		/// <summary>
		/// Finds an active object of the scene by name, or by a path of names from a root ("a/b"; a
		/// leading "/" anchors it at the root).
		/// </summary>
		public static GameObject Find(string pName)
		{
			var parts = pName.TrimStart('/').Split('/');
			foreach (var go in Engine.SceneObjects)
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
					continue;
				var t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--)
					t = t.parent;
				if (i < 0 && (!pName.StartsWith("/") || t.parent == null))
					return go;
			}
			return null;
		}

	}
}
