// Stands in for the engine's base object: identity, null-on-destroy equality, cloning and destruction.
using System;

namespace UnityEngine
{
	public class Object
	{
		private static int sNextId;
		private readonly int _id = ++sNextId;
		private string _name;
		internal bool _destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public override int GetHashCode()
		{
			return _id;
		}

		public override bool Equals(object pOther)
		{
			var other = pOther as Object;
			if (pOther != null && other == null)
				return false;
			return this == other;
		}

		public override string ToString()
		{
			// The engine writes the full type name with its namespace here, while this stub writes
			// the short type name alone.
			return name + " (" + GetType().Name + ")";
		}

		private static bool IsNull(Object pObject)
		{
			return ReferenceEquals(pObject, null) || pObject._destroyed;
		}

		public static implicit operator bool(Object pObject)
		{
			return !IsNull(pObject);
		}

		public static bool operator ==(Object pA, Object pB)
		{
			bool aNull = IsNull(pA), bNull = IsNull(pB);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(pA, pB);
		}

		public static bool operator !=(Object pA, Object pB)
		{
			return !(pA == pB);
		}

		public static Object Instantiate(Object pOriginal)
		{
			if (IsNull(pOriginal))
				throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(pOriginal, null, null);
		}

		public static Object Instantiate(Object pOriginal, Vector3 pPosition, Quaternion pRotation)
		{
			if (IsNull(pOriginal))
				throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(pOriginal, pPosition, pRotation);
		}

		public static void Destroy(Object pObject)
		{
			Destroy(pObject, 0f);
		}

		public static void Destroy(Object pObject, float pDelay)
		{
			if (!IsNull(pObject))
				Engine.QueueDestroy(pObject, pDelay);
		}

		public static void DestroyImmediate(Object pObject)
		{
			if (!IsNull(pObject))
				Engine.DestroyNow(pObject);
		}

		public static void DontDestroyOnLoad(Object pObject)
		{
			// When given a child object, this stub marks its root, so the whole tree is kept
			// across loads; the engine instead warns and applies this only to root objects or
			// components on them.
			var go = pObject as GameObject ?? (pObject is Component c ? c.gameObject : null);
			if (go != null)
				go.transform.root.gameObject._dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type pType)
		{
			var all = FindObjectsOfType(pType);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type pType)
		{
			return Engine.FindObjectsOfType(pType);
		}
	}
}
