namespace EVDAFEN
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// A pool that manages prefab Components.
	/// </summary>
	public sealed class PrefabPool : IPool<Component>
	{
		/// <summary>
		/// PrefabPool recycling strategies.
		/// </summary>
		public enum RecyclingStrategy
		{
			/// <summary>
			/// The prefab will be moved far away from the rest of the scene during recycling.
			/// </summary>
			SetAside,
			/// <summary>
			/// The prefab's gameObject will be set inactive during recycling.
			/// </summary>
			Deactivate,
			/// <summary>
			/// The prefab will not be changed in any way during recycling.
			/// </summary>
			DoNothing,
			/// <summary>
			/// The prefab's gameObject will be set inactive during recycling; once every prefab is
			/// taken, a further Take recycles the oldest taken one and hands it out again.
			/// </summary>
			FillThenFreeOld
		};
		
		// The PrefabPool's underlying Pool.
		private IPool<Component> _underlyingPool;
		// The instance to use as a prefab for new objects.
		private Component _prefab;
		// The strategy to use when recycling a prefab.
		private RecyclingStrategy _recyclingStrategy;
		// The prefabs taken and not yet recycled, oldest first (kept under FillThenFreeOld only).
		private List<Component> _taken = new List<Component>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EVDAFEN.PrefabPool"/> class.
		/// </summary>
		/// <param name='pPrefab'>
		/// The component prefab to copy for new objects.
		/// </param>
		public PrefabPool(Component pPrefab) : this(pPrefab, 0)
		{	
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EVDAFEN.PrefabPool"/> class.
		/// </summary>
		/// <param name='pPrefab'>
		/// The component prefab to copy for new objects.
		/// </param>
		/// <param name='pInitialCount'>
		/// The initial number of prefabs in the pool.
		/// </param>
		public PrefabPool(Component pPrefab, int pInitialCount) :
			this(pPrefab, pInitialCount, RecyclingStrategy.Deactivate)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EVDAFEN.PrefabPool"/> class.
		/// </summary>
		/// <param name='pPrefab'>
		/// The component prefab to copy for new objects.
		/// </param>
		/// <param name='pInitialCount'>
		/// The initial number of prefabs in the pool.
		/// </param>
		/// <param name='pRecyclingStrategy'>
		/// The recycling strategy.
		/// </param>
		public PrefabPool(Component pPrefab, int pInitialCount, RecyclingStrategy pRecyclingStrategy)
		{
			// The prefab is rejected here, before the underlying pool is built, because that pool
			// is handed MakePrefab, which copies _prefab.
			if (pPrefab == null) {
				throw new ArgumentNullException("pPrefab");
			}

			_prefab = pPrefab;
			_recyclingStrategy = pRecyclingStrategy;
			// _prefab and _recyclingStrategy are assigned first because MakePrefab reads both, and
			// the pool may build its initial objects right away.
			_underlyingPool = new Pool<Component>(MakePrefab, pInitialCount, true);
		}

		/// <summary>
		/// Takes a prefab from the pool. It will be activated if it was deactivated during recycling.
		/// </summary>
		/// <returns>
		/// The component.
		/// </returns>
		public Component Take()
		{
			// Under FillThenFreeOld a full pool frees its oldest taken prefab to hand it out again.
			if (_recyclingStrategy == RecyclingStrategy.FillThenFreeOld && _underlyingPool.IsEmpty && _taken.Count > 0) {
				Recycle(_taken[0]);
			}
			// The underlying pool may return null, so the clean-up is only undone for a real
			// object.
			var go = _underlyingPool.Take();
			if (go != null) {
				if (_recyclingStrategy == RecyclingStrategy.Deactivate) {
					go.gameObject.SetActive(true);
				}
				if (_recyclingStrategy == RecyclingStrategy.FillThenFreeOld) {
					go.gameObject.SetActive(true);
					_taken.Add(go);
				}
				// The renderer is re-enabled under every strategy, which undoes the hiding done by
				// SetAside.
				if (go.renderer != null) {
					go.renderer.enabled = true;
				}
			}

			return go;
		}
		
		/// <summary>
		/// Recycles a prefab.
		/// </summary>
		/// <param name='pObject'>
		/// The component to recycle.
		/// </param>
		public void Recycle(Component pObject)
		{
			// Clean-up runs before the object goes back, so pooled objects wait hidden or
			// inactive.
			CleanUpPrefab(pObject);
			_taken.Remove(pObject);
			_underlyingPool.Recycle(pObject);
		}

		private Component MakePrefab()
		{
			// New copies go under the shared "PooledGeneric" container and get the same clean-up
			// as recycled ones, so Take treats fresh and reused objects alike.
			var comp = (Component)UnityEngine.Object.Instantiate(_prefab);
			comp.transform.parent = PrefabPoolContainer.Get("PooledGeneric").transform;
			
			CleanUpPrefab(comp);
			return comp;
		}
		
		private void CleanUpPrefab(Component pObject)
		{
			switch (_recyclingStrategy) {
				case RecyclingStrategy.SetAside :
					// SetAside leaves the object active but far off along x with its renderer
					// hidden. Take restores the renderer but not the position, so callers must
					// place the object themselves.
					pObject.transform.position = new Vector3(2345f, 0f, 0f);
					if (pObject.renderer != null) {
						pObject.renderer.enabled = false;
					}
					break;
				case RecyclingStrategy.Deactivate :
				case RecyclingStrategy.FillThenFreeOld :
					// Undone by SetActive(true) in Take.
					pObject.gameObject.SetActive(false);
					break;
				case RecyclingStrategy.DoNothing :
					break;
				default :
					break;
			}
		}
		/// <summary>
		/// Gets the balance of the pool's underlying Pool. 
		/// </summary>
		/// <value>
		/// The balance of the underlying Pool.
		/// </value>
		public int Balance
		{
			get
			{
				return _underlyingPool.Balance;
			}
		}

		/// <summary>
		/// Gets the number of objects in the pool's underlying Pool.
		/// </summary>
		/// <value>
		/// The count of the underlying Pool.
		/// </value>
		public int Count
		{
			get
			{
				return _underlyingPool.Count;
			}	
		}
		
		/// <summary>
		/// Gets a value indicating whether the underlying pool is empty.
		/// </summary>
		/// <value>
		/// <c>true</c> if is pool is empty; otherwise, <c>false</c>.
		/// </value>
		public bool IsEmpty
		{
			get
			{
				return _underlyingPool.IsEmpty;
			}	
		}
		
		/// <summary>
		/// Gets a value indicating whether the underlying pool can take an object.
		/// </summary>
		/// <value>
		/// <c>true</c> if the underlying pool can take an object; otherwise, <c>false</c>.
		/// </value>
		public bool CanTake
		{
			get
			{
				return _underlyingPool.CanTake;
			}	
		}
	}
}
