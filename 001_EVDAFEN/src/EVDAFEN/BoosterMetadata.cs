/*
 * Serializable description of one booster, holding its string ids, icons, shop and pregame
 * availability, prices and in-game effect, with a coin price that live settings can override.
 */
using UnityEngine;

namespace EVDAFEN
{
	[System.Serializable]
	public class BoosterMetadata
    {
		public string Id;

		public string InternalReadableName;

        public string ReadableNameStringId;
        public string DescriptionStringId;

        public string PackageDealReadableNameStringId;
        public string PackageDealDescriptionStringId;
		
		/// <summary>
		/// Audio clip played on click. Only applicable if this booster is clickable.
		/// </summary>
		public AudioClip ButtonClickSound;
		
		public string TrayIconName;
		
		public string InventoryIconName;

		public bool AvailableInShop;
		public bool AvailableInPregameMenu;
		public int CoinCost;
		public int PackageDealCoinCost;
		public int PackageDealCount;
		
		public BoosterGameplayEffect IngameEffect;

		public BoosterCombination Combination;

		public int GetCoinCost()
		{
			var value = 0;

			// A live price override stored under the key "booster." followed by Id takes
			// precedence, and otherwise the serialized CoinCost is used; the package deal price
			// gets no such lookup here.
			if (!LiveSettingsManager.Instance.TryGetPriceOverride("booster." + Id, out value))
			{
				value = CoinCost;
			}

			return value;
		}
	}

}
