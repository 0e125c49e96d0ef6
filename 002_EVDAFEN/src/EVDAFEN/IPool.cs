namespace EVDAFEN
{
	/// <summary>
	/// An interface for a pool of objects.
	/// </summary>
	public interface IPool<T>
	{
		/// <summary>
		/// Takes an object from the pool.
		/// </summary>
		/// <returns>
		/// The object.
		/// </returns>
		T Take();
		
		/// <summary>
		/// Recycles an object to be ready for this pool's next Take operation.
		/// </summary>
		/// <param name='pObject'>
		/// The object to recycle.
		/// </param>
		void Recycle(T pObject);
		
		/// <summary>
		/// Gets the balance of a pool.
		/// </summary>
		/// <value>
		/// The balance.
		/// </value>
		int Balance
		{
			// PrefabPool forwards Balance, Count, IsEmpty and CanTake unchanged to its underlying
			// pool.
			get;	
		}
		
		/// <summary>
		/// Gets the number of objects in the pool.
		/// </summary>
		/// <value>
		/// The number of objects.
		/// </value>
		int Count
		{
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether the pool is empty.
		/// </summary>
		/// <value>
		/// <c>true</c> if the pool is empty; otherwise, <c>false</c>.
		/// </value>
		bool IsEmpty
		{
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="EVDAFEN.IPool{T}"/> can take an object.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance can take; otherwise, <c>false</c>.
		/// </value>
		bool CanTake
		{
			// Take may still return null; PrefabPool.Take checks for that instead of assuming an
			// object.
			get;	
		}
	}
}
