/*
 * Tracks the set of collectible Ids a player owns, with adding, lookup, removal, listing,
 * counting, clearing, and a JSON value built from the same set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVDAFEN.JSON;

namespace EVDAFEN
{
    public class CollectibleInventory
    {
        private Set<string> _ownedCollectibles = new Set<string>();

        public CollectibleInventory()
        {
        }

        public void GiveCollectible(string pId)
        {
            // The HasCollectible check means giving an Id that is already owned leaves the set
            // unchanged.
            if (!HasCollectible(pId))
            {
                _ownedCollectibles.Add(pId);
            }
        }

        public bool HasCollectible(string pId)
        {
            return _ownedCollectibles.Contains(pId);
        }

        public List<string> GetList()
        {
            return _ownedCollectibles.ToList();
        }

        public int GetCollectibleCount()
        {
            return _ownedCollectibles.Count;
        }

        public void RemoveAllCollectibles()
        {
            _ownedCollectibles.Clear();
        }

        public void Remove(string pId)
        {
            _ownedCollectibles.Remove(pId);
        }

        public JValue Serialize()
        {
            // The JSON value is built directly from the owned Id set.
            return JValue.FromEnumerable(_ownedCollectibles);
        }
    }
}
