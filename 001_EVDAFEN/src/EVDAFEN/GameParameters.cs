/*
 * Holds the setup of one game: a required tower layout plus a set of booster ids, some of them
 * marked as free. Ids enter the free list only through EnableBooster and leave both lists
 * together, so the free list stays a subset of the enabled list. Clone copies the booster state
 * onto a new object that shares the same layout instance. Equals and GetHashCode treat two
 * parameter objects as equal when their layouts have the same runtime type and they enable the
 * same boosters, regardless of order or free status.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
    public class GameParameters
    {
        public ITowerLayout TowerLayout;
        protected List<string> _enabledBoosters = new List<string>();
        protected List<string> _freeBoosters = new List<string>();

        public GameParameters(ITowerLayout pTowerLayout)
        {
            if (pTowerLayout == null)
                throw new System.ArgumentNullException("pTowerLayout");

            TowerLayout = pTowerLayout;
        }

        public System.Collections.Generic.IEnumerable<string> EnabledBoosters
        {
            get { return _enabledBoosters; }
        }

        public int GetEnabledBoosterCount()
        {
            return _enabledBoosters.Count;
        }

        public bool HasEnabledBooster(string pBoosterId)
        {
            return _enabledBoosters.Contains(pBoosterId);
        }

        public bool GetWasBoosterFree(string pBoosterId)
        {
            return _freeBoosters.Contains(pBoosterId);
        }

        public void ClearBoosters()
        {
            _enabledBoosters.Clear();
            _freeBoosters.Clear();
        }

        public void EnableBooster(string pId, bool pIsFree)
        {
            // A repeated id is ignored along with its free flag: EnableBooster("x", false)
            // followed by EnableBooster("x", true) leaves "x" not free.
            if (!_enabledBoosters.Contains(pId))
            {
                _enabledBoosters.Add(pId);
                if (pIsFree)
                    _freeBoosters.Add(pId);
            }
        }

        public GameParameters Clone()
        {
            // The layout reference is shared, not copied; only the booster lists are rebuilt.
            var clone = new GameParameters(TowerLayout);
            foreach (string booster in EnabledBoosters)
            {
                clone.EnableBooster(booster, GetWasBoosterFree(booster));
            }
            return clone;
        }

        #region For practice mode: Toggling boosters during gameplay

        public void DisableBooster(string pId)
        {
            if (_enabledBoosters.Contains(pId))
                _enabledBoosters.Remove(pId);
            if (_freeBoosters.Contains(pId))
                _freeBoosters.Remove(pId);
        }

        #endregion

        #region Object members

        public override bool Equals(object obj)
        {
            var other = obj as GameParameters;
            if (other == null)
                return false;

            // Layouts are compared by type only, so two distinct instances of the same layout
            // class count as equal.
            if (!TowerLayout.GetType().Equals(other.TowerLayout.GetType()))
                return false;

            foreach (var s in EnabledBoosters)
            {
                if (!other.HasEnabledBooster(s))
                    return false;
            }

            foreach (var s in other.EnabledBoosters)
            {
                if (!HasEnabledBooster(s))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // As Equals: the layout's type, and the boosters in any order.
            int hash = TowerLayout.GetType().GetHashCode();
            // EnableBooster keeps ids unique, so no id is XORed in twice and cancelled out.
            foreach (var s in _enabledBoosters)
                hash ^= s.GetHashCode();
            return hash;
        }

        #endregion
    }
}
