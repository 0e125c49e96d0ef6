using System;
using System.Collections.Generic;

using EVDAFEN.JSON;

namespace EVDAFEN {	
	/// <summary>
	/// Wrapper class for how many boosters a player has
	/// </summary>
	public class BoosterInventory {
		/// <summary>
		/// Dictionary mapping from booster ID to number owned
		/// </summary>
		/// 
		protected Dictionary<string, int> _ownedBoosters = new Dictionary<string, int>();
		
		/// <summary>
		/// Dictionary mapping from booster ID to number owned, used to force usage in a level
		/// </summary>
		protected Dictionary<string, int> _forceUseBoosters = new Dictionary<string, int>();
		
		/// <summary>
		/// Clear all inventory
		/// </summary>
		public void Reset(){
			_ownedBoosters.Clear();
			_forceUseBoosters.Clear();
		}
		
		/// <summary>
		/// Check if a player has at least one of any booster
		/// </summary>
		public bool HasAnyBoosters {
			get {
				foreach (BoosterMetadata booster in ScriptableDatabase< global::BoosterDatabase >.Instance.Boosters) {
					if (GetCount(booster.Id) > 0) {
						return true;
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// Gets the amount of a booster
		/// </summary>
		public int GetCount(string pBoosterId){
			int value;
			_ownedBoosters.TryGetValue(pBoosterId, out value);
			// The count includes forced-use boosters as well as owned ones.
			return value + GetForcedUseCount(pBoosterId);
		}
	
		/// <summary>
		/// Gets the amount of a booster that is forced to be used in this level
		/// </summary>
		public int GetForcedUseCount(string pBoosterId){
			int value;
			_forceUseBoosters.TryGetValue(pBoosterId, out value);
			return value;
		}

		/// <summary>
		/// Gives a booster
		/// </summary>
		public void GiveBoosters(string pBoosterId, int pCount){
			if (pCount <= 0) {
				throw new ArgumentOutOfRangeException("pCount");
			}
			
			if (!_ownedBoosters.ContainsKey(pBoosterId)){
				_ownedBoosters.Add(pBoosterId, pCount);
			} else {
				_ownedBoosters[pBoosterId] += pCount;
			}
		}
		
		/// <summary>
		/// Gives a booster that will have to be used on the next level
		/// </summary>
		public void GiveForcedUseBoosters(string pBoosterId, int pCount) {
			if (pCount <= 0) {
				throw new ArgumentOutOfRangeException("pCount");
			}
			
			if (!_forceUseBoosters.ContainsKey(pBoosterId)){
				_forceUseBoosters.Add(pBoosterId, pCount);
			} else {
				_forceUseBoosters[pBoosterId] += pCount;
			}
		}
		
		/// <summary>
		/// Removes some boosters from the inventory
		/// Forced-use boosters are removed before soft-use boosters
		/// </summary>
		/// 
		/// <param name="pBoosterId">Booster to be removed</param>
		/// <param name="pCount">Number to be removed</param>
		public void RemoveBoosters(string pBoosterId, int pCount) {
			if (pCount <= 0) {
				throw new ArgumentOutOfRangeException("pCount");
			}

			int available;
			
			//Removing those which are "forced-use"?
			if (_forceUseBoosters.TryGetValue(pBoosterId, out available)) {
				// Forced-use stock is used up first; any remainder comes out of the owned stock.
				if (available > pCount) {
					_forceUseBoosters[pBoosterId] -= pCount;
					pCount = 0;
				} else {
					_forceUseBoosters.Remove(pBoosterId);
					pCount -= available;
				}
			}
			
			//Removing those of the client?
			if (_ownedBoosters.TryGetValue(pBoosterId, out available)) {
				// Removing more than is held just deletes the entry, so no count ever goes below
				// zero.
				if (available > pCount){
					_ownedBoosters[pBoosterId] -= pCount;
				} else {
					_ownedBoosters.Remove(pBoosterId);
				}
			}
		}

		public JValue Serialize() {
			var json = JValue.EmptyObject;
			
			// Save won boosters
			foreach (var pair in _ownedBoosters) {
				json[pair.Key] = pair.Value;
			}
			
			var forceUseJson = JValue.EmptyObject;
			
			// Save force use
			foreach (var pair in _forceUseBoosters) {
				forceUseJson[pair.Key] = pair.Value;
			}
			
			// Forced-use boosters are stored under a reserved key next to the plain booster IDs,
			// so no booster can use that ID.
			json["_force_use"] = forceUseJson;
			
			return json;
		}

		public void Deserialize(JValue pJson) {
			// Clear previous values
			_ownedBoosters.Clear();
			_forceUseBoosters.Clear();
			
			if (!pJson.IsNull) {
				// Read stored boosters
				foreach (var pair in pJson.KeyValuePairs) {
					if (pair.Key == "_force_use") {
						foreach (var forceUseBooster in pair.Value.KeyValuePairs) {
							_forceUseBoosters[forceUseBooster.Key] = forceUseBooster.Value;
						}
					} else {
						_ownedBoosters[pair.Key] = pair.Value;
					}
				}
			}
		}
	}
}
