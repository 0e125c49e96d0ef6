using System;
using System.Collections.Generic;

namespace EVDAFEN
{
    /// <summary>
    /// Standard object pool implementation. Use IPool if wish to have high adaptability.
    /// </summary>
    /// <remarks>
    /// Note: This class has no constructor constraint, but _will_ throw a nice exception if type T doesn't
    /// have a default constructor.
    /// </remarks>
    /// <typeparam name="T">The type this pool will manage.</typeparam>
    public class Pool<T> : IPool<T> where T : class
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pCreator">The delegate that will be called whenever a new instance needs to be created.</param>
        /// <param name="pInitialCount">The initial number of objects to create (must be >= 0).</param>
        /// <param name="pAllowTakingWhenEmpty">Dictates whether an attempt is made to construct new instances when taking
        /// from an empty pool (decreasing balance).</param>
        public Pool(Func<T> pCreator, int pInitialCount = 0, bool pAllowTakingWhenEmpty = true)
        {
            // Arguments are checked before anything is created.
            if (pCreator == null)
                throw new ArgumentNullException("pCreator");
            if (pInitialCount < 0)
                throw new ArgumentOutOfRangeException("pInitialCount", "Initial count cannot be negative");

            _creator = pCreator;
            _allowTakingWhenEmpty = pAllowTakingWhenEmpty;
            _balanceCounter = 0;

            // Capacity is reserved up front so the initial fill never regrows the list.
            _storage.Capacity = pInitialCount;

            // The creator runs eagerly, pInitialCount times.
            while (_storage.Count < pInitialCount)
                _storage.Add(_creator());
        }

        /// <summary>
        /// Balance counter. Number of instances taken - number of instances reclaimed.
        /// </summary>
        public int Balance { get { return _balanceCounter; } }

        /// <summary>
        /// Number of available objects in the pool.
        /// </summary>
        public int Count { get { return _storage.Count; } }

        /// <summary>
        /// Returns true if there are no available objects in this pool.
        /// </summary>
        public bool IsEmpty { get { return Count == 0; } }

        /// <summary>
        /// Returns true if there is at least one object that can be taken from this pool - depends on
        /// the flag passed to the constructor.
        /// </summary>
        public bool CanTake { get { return _allowTakingWhenEmpty || !IsEmpty; } }

        /// <summary>
        /// Take an instance from this pool. Can return null if no instances are available and AllowTakingWhenEmpty
        /// was set to false.
        /// </summary>
        public T Take()
        {
            // A new instance from an empty pool counts toward Balance but is not stored; the pool
            // grows only through Recycle.
            if (IsEmpty)
            {
                if (_allowTakingWhenEmpty)
                {
                    _balanceCounter += 1;
                    return _creator();
                }
                else
                {
                    // Returning null leaves Balance unchanged.
                    return null;
                }
            }

            // Taking from the end avoids shifting, so the most recently recycled object comes out
            // first.
            T product = _storage[_storage.Count - 1];
            _storage.RemoveAt(_storage.Count - 1);
            _balanceCounter += 1;
            return product;
        }

        /// <summary>
        /// Recycle an object currently not in the list. Note this method doesn't enforce
        /// providing an object which was taken from this pool, just that the object is not already
        /// in the pool.
        /// </summary>
        /// <param name="pObject">The object to recycle.</param>
        public void Recycle(T pObject)
        {
            // Callers must recycle each taken object at most once; duplicates and null are not
            // checked. Balance drops by one per call. For example, taking 3 and recycling 1 gives
            // 2, and recycling more than was taken makes it negative.
            _storage.Add(pObject);
            _balanceCounter -= 1;
        }

        private Func<T>     _creator;
        private bool        _allowTakingWhenEmpty;
        private int         _balanceCounter;

        private List<T>     _storage = new List<T>();
    }
}
