// The host's side of the engine stand-in (not engine API): the frame loop, messages by name,
// coroutines, delayed calls, destruction and level loading. The host program and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Name;
			public float Time;
			public bool Cancelled;
		}

		private static readonly List<GameObject> sObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
		private static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly List<MonoBehaviour> sPendingAwake = new List<MonoBehaviour>();
		private static readonly Dictionary<string, Action> sLevels = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo[]> sMethods = new Dictionary<string, MethodInfo[]>();
		private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
		private static int sDeferDepth;
		private static int sAssetDepth;
		private static string sPendingLevel;
		private static bool sPendingAdditive;
		private static bool sEndOfFrame;

		/// <summary>Where Resources.Load reads the game's data files.</summary>
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Every line the engine logged, in order.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Called after Reset, so other parts of the stand-ins can clear their state.</summary>
		public static event Action Resetting;

		internal static bool LoadingAssets
		{
			get { return sAssetDepth > 0; }
		}

		internal static GameObject[] SceneObjects
		{
			get { return sObjects.Where(go => !go._destroyed).ToArray(); }
		}

		#region Host calls
		public static void RegisterLevel(string pName, Action pSetup)
		{
			sLevels[pName] = pSetup;
		}

		/// <summary>Runs one frame: Start, Update, delayed calls and coroutines, LateUpdate, destruction.</summary>
		public static void Step(float pDeltaTime)
		{
			LoadPendingLevel();
			Time.Advance(pDeltaTime);
			var behaviours = sBehaviours.ToArray();
			foreach (var mb in behaviours)
			{
				if (!mb._started && mb._awoken && mb.isActiveAndEnabled)
				{
					mb._started = true;
					var routine = Call(mb, "Start", null) as IEnumerator;
					if (routine != null)
						StartCoroutine(mb, routine, null);
				}
			}
			// Only Update and LateUpdate are broadcast each frame; unlike the engine, no
			// FixedUpdate or OnGUI is ever sent.
			Broadcast(behaviours, "Update");
			RunInvokes();
			RunCoroutines();
			Broadcast(behaviours, "LateUpdate");
			// The cameras draw: first the scripts on each camera's object hear OnPreCull.
			foreach (var camera in Camera.allCameras)
				SendMessage(camera.gameObject, "OnPreCull", null);
			// Of the camera messages only OnPreCull is sent; the engine also sends OnPreRender and
			// OnPostRender, which never arrive here.
			RunDestroyQueue();
			sEndOfFrame = true;
			RunCoroutines();
			sEndOfFrame = false;
			RunDestroyQueue();
			LoadPendingLevel();
			sBehaviours.RemoveAll(mb => mb._destroyed);
			sObjects.RemoveAll(go => go._destroyed);
			Input.EndFrame();
		}

		/// <summary>Sends OnApplicationPause to every script, as the device does when the app goes to the background.</summary>
		public static void SetApplicationPaused(bool pPaused)
		{
			foreach (var mb in sBehaviours.ToArray())
			{
				if (mb._awoken && !mb._destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, "OnApplicationPause", pPaused);
			}
		}

		/// <summary>Quits the running program: OnApplicationQuit to every script, then every object is destroyed and the clock starts again.</summary>
		public static void Reset()
		{
			foreach (var mb in sBehaviours.ToArray())
			{
				if (mb._awoken && !mb._destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, "OnApplicationQuit", null);
			}
			foreach (var go in sObjects.ToArray())
			{
				if (!go._destroyed && go.transform.parent == null)
					DestroyNow(go);
			}
			sObjects.Clear();
			sBehaviours.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sDestroyQueue.Clear();
			sPendingAwake.Clear();
			sDeferDepth = sAssetDepth = 0;
			sPendingLevel = null;
			Application.loadedLevelName = "";
			Time.Reset();
			Log.Clear();
			if (Resetting != null)
				Resetting();
		}
		#endregion

		#region Objects and their messages
		internal static void AddObject(GameObject pObject)
		{
			if (!pObject._isAsset)
				sObjects.Add(pObject);
		}

		internal static Type FindType(string pName)
		{
			Type type;
			if (!sTypes.TryGetValue(pName, out type))
			{
				type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.FirstOrDefault(t => (t.Name == pName || t.FullName == pName) && typeof(Object).IsAssignableFrom(t));
				sTypes[pName] = type;
			}
			if (type == null)
				throw new ArgumentException("No type named " + pName);
			return type;
		}

		internal static Object[] FindObjectsOfType(Type pType)
		{
			return SceneObjects.Where(go => go.activeInHierarchy)
				.SelectMany(go => pType == typeof(GameObject) ? new Object[] { go } : go.GetComponents(pType)).ToArray();
		}

		/// <summary>Starts Awake and OnEnable after a level or a clone is built, once its fields are set.</summary>
		internal static void BeginDefer()
		{
			sDeferDepth++;
		}

		internal static void EndDefer()
		{
			if (--sDeferDepth > 0)
				return;
			var pending = sPendingAwake.ToArray();
			sPendingAwake.Clear();
			foreach (var mb in pending)
			{
				if (!mb._destroyed && mb.gameObject.activeInHierarchy)
					Awaken(mb);
			}
		}

		internal static void BeginAssets()
		{
			sAssetDepth++;
		}

		internal static void EndAssets()
		{
			sAssetDepth--;
		}

		internal static void OnComponentAdded(Component pComponent)
		{
			var mb = pComponent as MonoBehaviour;
			if (mb == null || pComponent.gameObject._isAsset)
				return;
			sBehaviours.Add(mb);
			if (sDeferDepth > 0)
				sPendingAwake.Add(mb);
			else if (mb.gameObject.activeInHierarchy)
				Awaken(mb);
		}

		private static void Awaken(MonoBehaviour pBehaviour)
		{
			if (!pBehaviour._awoken)
			{
				pBehaviour._awoken = true;
				Call(pBehaviour, "Awake", null);
			}
			if (pBehaviour.isActiveAndEnabled)
				Call(pBehaviour, "OnEnable", null);
		}

		internal static void OnEnabledChanged(Behaviour pBehaviour)
		{
			var mb = pBehaviour as MonoBehaviour;
			if (mb != null && mb._awoken && !mb._destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, mb.enabled ? "OnEnable" : "OnDisable", null);
		}

		/// <summary>Sends Awake/OnEnable or OnDisable to the scripts whose object became active or inactive.</summary>
		internal static void OnActiveChanged(GameObject pObject, bool pWasActive)
		{
			bool isActive = pObject.activeInHierarchy;
			if (isActive == pWasActive)
				return;
			var behaviours = new List<MonoBehaviour>();
			CollectBehaviours(pObject.transform, behaviours);
			foreach (var mb in behaviours)
			{
				if (mb._destroyed || sPendingAwake.Contains(mb))
					continue;
				if (isActive && mb.gameObject.activeInHierarchy)
					Awaken(mb);
				else if (!isActive && mb._awoken)
				{
					if (mb.enabled)
						Call(mb, "OnDisable", null);
					StopCoroutines(mb, null);
				}
			}
		}

		private static void CollectBehaviours(Transform pTransform, List<MonoBehaviour> pResult)
		{
			pResult.AddRange(pTransform.gameObject._components.OfType<MonoBehaviour>());
			foreach (var child in pTransform._children.ToArray())
			{
				if (child.gameObject._activeSelf)
					CollectBehaviours(child, pResult);
			}
		}

		private static void Broadcast(MonoBehaviour[] pBehaviours, string pMessage)
		{
			foreach (var mb in pBehaviours)
			{
				if (mb._started && mb.isActiveAndEnabled)
					Call(mb, pMessage, null);
			}
		}

		/// <summary>Sends a message to every script of an active object; false when none has the method.</summary>
		internal static bool SendMessage(GameObject pObject, string pMethodName, object pValue)
		{
			if (!pObject.activeInHierarchy)
				return false;
			bool received = false;
			foreach (var mb in pObject._components.OfType<MonoBehaviour>().ToArray())
			{
				if (!mb._destroyed && FindMethod(mb.GetType(), pMethodName, pValue != null) != null)
				{
					received = true;
					Call(mb, pMethodName, pValue);
				}
			}
			return received;
		}

		private static MethodInfo FindMethod(Type pType, string pName, bool pWithValue)
		{
			MethodInfo[] found;
			string key = pType.FullName + ":" + pName;
			if (!sMethods.TryGetValue(key, out found))
			{
				found = new MethodInfo[2];
				for (var type = pType; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						int count = m.GetParameters().Length;
						if (m.Name == pName && count <= 1 && !m.IsGenericMethodDefinition && found[count] == null)
							found[count] = m;
					}
				}
				sMethods[key] = found;
			}
			return pWithValue ? found[1] ?? found[0] : found[0] ?? found[1];
		}

		/// <summary>Calls a method by name as the engine does: its exceptions are logged, not thrown.</summary>
		private static object Call(MonoBehaviour pTarget, string pMethodName, object pValue)
		{
			var method = FindMethod(pTarget.GetType(), pMethodName, pValue != null);
			if (method == null)
				return null;
			try
			{
				var args = method.GetParameters().Length == 0 ? null : new[] { pValue };
				return method.Invoke(pTarget, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static object CallMethod(MonoBehaviour pTarget, string pMethodName, object pValue, bool pRequired)
		{
			if (pRequired && FindMethod(pTarget.GetType(), pMethodName, pValue != null) == null)
				Debug.LogError("Trying to call " + pMethodName + " on " + pTarget.name + ", which has no such method.");
			return Call(pTarget, pMethodName, pValue);
		}
		#endregion

		#region Destruction and levels
		internal static void QueueDestroy(Object pObject, float pDelay)
		{
			sDestroyQueue.Add(new KeyValuePair<Object, float>(pObject, Time.time + pDelay));
		}

		private static void RunDestroyQueue()
		{
			var due = sDestroyQueue.Where(p => p.Value <= Time.time).ToArray();
			sDestroyQueue.RemoveAll(p => p.Value <= Time.time);
			foreach (var pair in due)
				DestroyNow(pair.Key);
		}

		internal static void DestroyNow(Object pObject)
		{
			if (pObject._destroyed)
				return;
			var go = pObject as GameObject;
			var component = pObject as Component;
			if (go != null)
			{
				bool wasActive = go.activeInHierarchy;
				DestroyTree(go, wasActive);
				var parent = go.transform._parent;
				if (parent != null)
					parent._children.RemoveAll(c => ReferenceEquals(c, go.transform));
			}
			else if (component is Transform)
				Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
			else if (component != null)
			{
				DestroyComponent(component, component.gameObject.activeInHierarchy);
				component.gameObject._components.Remove(component);
			}
			else
				pObject._destroyed = true;
		}

		private static void DestroyTree(GameObject pObject, bool pActive)
		{
			foreach (var component in pObject._components.ToArray())
				DestroyComponent(component, pActive);
			foreach (var child in pObject.transform._children.ToArray())
				DestroyTree(child.gameObject, pActive && child.gameObject._activeSelf);
			pObject._destroyed = true;
		}

		private static void DestroyComponent(Component pComponent, bool pActive)
		{
			var mb = pComponent as MonoBehaviour;
			if (mb != null && mb._awoken)
			{
				if (pActive && mb.enabled)
					Call(mb, "OnDisable", null);
				Call(mb, "OnDestroy", null);
			}
			pComponent._destroyed = true;
			if (mb != null)
			{
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
			}
		}

		internal static void RequestLevel(string pName, bool pAdditive)
		{
			sPendingLevel = pName;
			sPendingAdditive = pAdditive;
		}

		private static void LoadPendingLevel()
		{
			if (sPendingLevel == null)
				return;
			string name = sPendingLevel;
			sPendingLevel = null;
			Action setup;
			if (!sLevels.TryGetValue(name, out setup))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered.");
				return;
			}
			if (!sPendingAdditive)
			{
				foreach (var go in sObjects.ToArray())
				{
					if (!go._destroyed && go.transform.parent == null && !go._dontDestroyOnLoad)
						DestroyNow(go);
				}
				Application.loadedLevelName = name;
			}
			BeginDefer();
			try
			{
				setup();
			}
			finally
			{
				EndDefer();
			}
		}
		#endregion

		#region Coroutines and delayed calls
		internal static Coroutine StartCoroutine(MonoBehaviour pOwner, IEnumerator pRoutine, string pName)
		{
			if (pRoutine == null)
				return null;
			if (!pOwner.gameObject.activeInHierarchy || pOwner._destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + pOwner.name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine { _owner = pOwner, _name = pName };
			coroutine._stack.Push(pRoutine);
			sCoroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour pOwner, string pName)
		{
			foreach (var c in sCoroutines)
			{
				if (c._owner == (object)pOwner && (pName == null || c._name == pName))
					c._done = true;
			}
		}

		/// <summary>Runs a coroutine up to its next yield; a yielded enumerator runs nested at once.</summary>
		private static void Advance(Coroutine pCoroutine)
		{
			while (!pCoroutine._done)
			{
				var top = pCoroutine._stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					moved = false;
					pCoroutine._stack.Clear();
				}
				if (pCoroutine._done)
					return;
				if (!moved)
				{
					if (pCoroutine._stack.Count > 0)
						pCoroutine._stack.Pop();
					if (pCoroutine._stack.Count == 0)
						pCoroutine._done = true;
					continue;
				}
				var wait = top.Current;
				if (wait is IEnumerator)
				{
					pCoroutine._stack.Push((IEnumerator)wait);
					continue;
				}
				pCoroutine._wait = wait;
				pCoroutine._frame = Time.frameCount;
				pCoroutine._atEndOfFrame = sEndOfFrame;
				var seconds = wait as WaitForSeconds;
				pCoroutine._resumeAt = seconds != null ? Time.time + seconds._seconds : 0f;
				return;
			}
		}

		private static bool IsReady(Coroutine pCoroutine)
		{
			var wait = pCoroutine._wait;
			bool nextFrame = pCoroutine._frame < Time.frameCount;
			if (wait is WaitForEndOfFrame)
				return sEndOfFrame && (nextFrame || !pCoroutine._atEndOfFrame);
			if (sEndOfFrame)
				return false;
			if (wait is WaitForSeconds)
				return nextFrame && Time.time >= pCoroutine._resumeAt;
			if (wait is Coroutine)
				return ((Coroutine)wait)._done;
			var isDone = wait == null ? null : wait.GetType().GetProperty("isDone");
			if (isDone != null && isDone.PropertyType == typeof(bool))
				return (bool)isDone.GetValue(wait);
			return nextFrame;
		}

		private static void RunCoroutines()
		{
			foreach (var c in sCoroutines.ToArray())
			{
				if (!c._done && c._owner._destroyed)
					c._done = true;
				if (!c._done && IsReady(c))
					Advance(c);
			}
			sCoroutines.RemoveAll(c => c._done);
		}

		internal static void AddInvoke(MonoBehaviour pOwner, string pName, float pTime)
		{
			sInvokes.Add(new InvokeEntry { Owner = pOwner, Name = pName, Time = Time.time + pTime });
		}

		internal static void CancelInvoke(MonoBehaviour pOwner, string pName)
		{
			foreach (var e in sInvokes)
			{
				if (e.Owner == (object)pOwner && (pName == null || e.Name == pName))
					e.Cancelled = true;
			}
			sInvokes.RemoveAll(e => e.Cancelled);
		}

		private static void RunInvokes()
		{
			foreach (var e in sInvokes.ToArray())
			{
				if (e.Cancelled || e.Owner._destroyed || e.Time > Time.time)
					continue;
				e.Cancelled = true;
				CallMethod(e.Owner, e.Name, null, true);
			}
			sInvokes.RemoveAll(e => e.Cancelled || e.Owner._destroyed);
		}
		#endregion
	}
}
