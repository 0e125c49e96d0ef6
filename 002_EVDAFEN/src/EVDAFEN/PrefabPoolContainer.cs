using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Contains game objects that serve as prefab pool 'holders'.
	/// </summary>
	public static class PrefabPoolContainer
	{
		private static Dictionary<string, GameObject> _activeContainers;
		
		static PrefabPoolContainer()
		{
			_activeContainers = new Dictionary<string, GameObject>();
		}
		
		/// <summary>
		/// Get the <see  cref="GameObject"/> container with the specified name. If the requested container does not exist
		/// it will be created.
		/// </summary>
		/// <param name='pName'>
		/// The name of the container.
		/// </param>
		public static GameObject Get(string pName)
		{
			// Check if the container already exists
			GameObject go;
			// One container per name, created on first request; every pool asking for the same
			// name shares that GameObject.
			// A container destroyed with its scene is made again.
			if (!_activeContainers.TryGetValue(pName, out go) || go == null) {
				go = new GameObject(pName);
				_activeContainers[pName] = go;
			}
			
			return go;
		}
	}
}
