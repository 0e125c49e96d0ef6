// Part of the engine stand-in: Instantiate's deep copy. It copies the serialized fields (public or
// [SerializeField], not [NonSerialized]) and points references inside the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();
		private static readonly object Skip = new object();

		/// <summary>The fields the engine would serialize, from the base class down.</summary>
		internal static FieldInfo[] SerializedFields(Type pType)
		{
			FieldInfo[] fields;
			if (!sFields.TryGetValue(pType, out fields))
			{
				var list = new List<FieldInfo>();
				for (var type = pType; type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
				{
					list.InsertRange(0, type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized
							&& !typeof(Delegate).IsAssignableFrom(f.FieldType)));
				}
				fields = list.ToArray();
				sFields[pType] = fields;
			}
			return fields;
		}

		internal static Object Clone(Object pOriginal, Vector3? pPosition, Quaternion? pRotation)
		{
			var go = pOriginal as GameObject ?? (pOriginal is Component ? ((Component)pOriginal).gameObject : null);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (go == null)
			{
				var copy = (Object)Activator.CreateInstance(pOriginal.GetType(), true);
				CopyFields(pOriginal, copy, map, 0);
				copy.name = pOriginal.name + "(Clone)";
				return copy;
			}
			Engine.BeginDefer();
			try
			{
				var root = CopyTree(go, null, map);
				foreach (var pair in map.ToArray())
				{
					if (pair.Key is Component)
						CopyFields(pair.Key, pair.Value, map, 0);
				}
				root.name = go.name + "(Clone)";
				if (pPosition.HasValue)
				{
					root.transform.position = pPosition.Value;
					root.transform.rotation = pRotation.Value;
				}
				return (Object)map[pOriginal];
			}
			finally
			{
				Engine.EndDefer();
			}
		}

		private static GameObject CopyTree(GameObject pOriginal, Transform pParent, Dictionary<object, object> pMap)
		{
			var copy = new GameObject(pOriginal.name);
			copy._activeSelf = pOriginal._activeSelf;
			copy.layer = pOriginal.layer;
			copy.tag = pOriginal.tag;
			pMap[pOriginal] = copy;
			pMap[pOriginal.transform] = copy.transform;
			if (pParent != null)
			{
				copy.transform._parent = pParent;
				pParent._children.Add(copy.transform);
			}
			foreach (var component in pOriginal._components.Skip(1))
			{
				if (component._destroyed)
					continue;
				var c = (Component)Activator.CreateInstance(component.GetType(), true);
				c._gameObject = copy;
				copy._components.Add(c);
				pMap[component] = c;
				Engine.OnComponentAdded(c);
			}
			foreach (var child in pOriginal.transform._children)
				CopyTree(child.gameObject, copy.transform, pMap);
			return copy;
		}

		private static void CopyFields(object pSource, object pTarget, Dictionary<object, object> pMap, int pDepth)
		{
			foreach (var field in SerializedFields(pSource.GetType()))
			{
				var value = CopyValue(field.GetValue(pSource), field.FieldType, pMap, pDepth);
				if (value != Skip)
					field.SetValue(pTarget, value);
			}
		}

		private static object CopyValue(object pValue, Type pType, Dictionary<object, object> pMap, int pDepth)
		{
			// A value type is copied whole here, even a game struct without [Serializable], and a
			// null stays null even in a field of a [Serializable] class; the engine's serializer
			// would leave out such a struct and would give the clone a new instance of the class.
			if (pValue == null || pType.IsValueType || pValue is string)
				return pValue;
			object mapped;
			// An engine object is kept or remapped whatever the field's declared type, so a field
			// typed as object or as an interface is cloned too, where the engine's serializer
			// skips it.
			if (pValue is Object)
				return pMap.TryGetValue(pValue, out mapped) ? mapped : pValue;
			if (pDepth > 8)
				return Skip;
			if (pValue is Array)
			{
				var source = (Array)pValue;
				var elementType = pType.GetElementType();
				var copy = Array.CreateInstance(elementType, source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					var item = CopyValue(source.GetValue(i), elementType, pMap, pDepth + 1);
					copy.SetValue(item == Skip ? null : item, i);
				}
				return copy;
			}
			if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>))
			{
				var elementType = pType.GetGenericArguments()[0];
				var copy = (IList)Activator.CreateInstance(pType);
				foreach (var item in (IList)pValue)
				{
					var c = CopyValue(item, elementType, pMap, pDepth + 1);
					copy.Add(c == Skip ? null : c);
				}
				return copy;
			}
			if (pType.IsDefined(typeof(SerializableAttribute), false) && pType.IsClass && !pType.IsAbstract)
			{
				var copy = Activator.CreateInstance(pValue.GetType(), true);
				CopyFields(pValue, copy, pMap, pDepth + 1);
				return copy;
			}
			return Skip;
		}
	}
}
