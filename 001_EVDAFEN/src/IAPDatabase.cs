/*
 * Asset listing the store's coin packs and special unlocks, resolving each one's effective store
 * id and coin count through live settings overrides. After loading, it requests product data for
 * every coin pack and four special unlocks, and requests it again whenever live settings change.
 * IAPManager and ShopItemPanel look products up here, by store id or by the number of coins
 * needed.
 */
using UnityEngine;
using System.Collections.Generic;
using EVDAFEN;

public class IAPDatabase : ScriptableDatabase<IAPDatabase>
{
	[System.Serializable]
	public class CoinPack
	{
		// Used to look up which icon to use for this
		public string IconId;

		// Used for UI grouping and analytics
		public int Tier;
		
		// Name and description are loaded from the DLM so they can be translated
		public string NameStringId;
		public string DescriptionStringId;

		// Number of coins contained inside the pack
		public int Coins;
		
		// The product ID on the external store
		public string ExternalStoreID;
		// Product ID on the external store for android, if different from the above
		public string ExternalStoreIDAndroid;
		
		/// <summary>
		/// Uses the live settings override for ExternalStoreID when one exists, and falls back to
		/// the serialized Coins otherwise.
		/// </summary>
		public int ActualCoinsCount
		{
			get
			{
				int actualCount;
				if (LiveSettingsManager.Instance.TryGetCoinIAPValueOverride(ExternalStoreID, out actualCount))
				{					
					return actualCount;
				}
				return Coins;
			}
		}	
			
		/// <summary>
		/// A live settings override keyed by ExternalStoreID takes precedence; otherwise the result
		/// is ExternalStoreID with a fixed prefix. Purchases, lookups and data requests all use
		/// this value, so changing it changes how store results are matched to packs.
		/// </summary>
		public string ActualExternalStoreId
		{
			get
			{
				string actualStoreId;
				if (LiveSettingsManager.Instance.TryGetIAPSKUOOverride(ExternalStoreID, out actualStoreId))
				{
					return actualStoreId;	
				}
				if(string.IsNullOrEmpty(ExternalStoreIDAndroid) == false) {
					actualStoreId = ExternalStoreIDAndroid;
				}
				return "zombiejump."+ExternalStoreID;
			}
		}
	}

	[System.Serializable]
	public class SpecialUnlock
	{
		public string Id;
		public int HideUntilLevel;
		
		public string IconId;
		
		public int Tier;
		
		public string NameStringId;
		public string SubCaptionStringId;
		public string DescriptionStringId;
		
		public string ExternalStoreID;
		public string ExternalStoreIDAndroid;
		
		public string HatId;
		
		public string ActualExternalStoreId
		{
			get {
				string actualStoreId;
				if (LiveSettingsManager.Instance.TryGetIAPSKUOOverride(ExternalStoreID, out actualStoreId))
				{
					return actualStoreId;	
				}
				if(string.IsNullOrEmpty(ExternalStoreIDAndroid) == false) {
					actualStoreId = ExternalStoreIDAndroid;
				}
				return "zombiejump."+ExternalStoreID;
			}
		}
	}
	
	public CoinPack[] CoinPacks;
	public SpecialUnlock PermanentDoubleCoins;
	public SpecialUnlock PermanentStartFloor;
	public SpecialUnlock StarterPack;
	public SpecialUnlock OfferWall;
	public SpecialUnlock HatAnd100k;	
	
	public SpecialUnlock LikeOnFacebook;
	public SpecialUnlock FollowOnTwitter;
	
	/// <summary>
	/// Builds a new array on each read. Only these four unlocks can be found by GetSpecialUnlock
	/// and delivered after a purchase.
	/// </summary>
	public SpecialUnlock[] SpecialProducts
	{
		get
		{
			return new SpecialUnlock[] { PermanentDoubleCoins, PermanentStartFloor, StarterPack, HatAnd100k };
		}
	}
	
	public SpecialUnlock GetSpecialUnlock(string pStoreId)
	{
		foreach(SpecialUnlock unlock in SpecialProducts)
		{
			if ( pStoreId == unlock.ActualExternalStoreId )
			{
				return unlock;	
			}	
		}
        
		return null;	
	}
	
	/// <summary>
	/// Negating the comparison sorts by largest coin count first; working on a copy leaves
	/// CoinPacks in its serialized order.
	/// </summary>
	public List <CoinPack> GetSortedCoinPacks()
	{
		List <CoinPack> sortedPacks = new List<CoinPack>(CoinPacks);
		sortedPacks.Sort(delegate(CoinPack lhs, CoinPack rhs) {
			return -lhs.ActualCoinsCount.CompareTo(rhs.ActualCoinsCount);
		});		
		return sortedPacks;
	}
	
	/// <summary>
	/// The list runs from largest to smallest and each qualifying pack overwrites the previous one,
	/// so the result is the smallest pack with at least pMinimumCoins. Example: packs of 5000, 1000
	/// and 500 with a minimum of 800 give 1000; a minimum above 5000 gives null.
	/// </summary>
	public CoinPack GetBestCoinPack(int pMinimumCoins)
	{
		List <CoinPack> sortedPacks = GetSortedCoinPacks();	
		CoinPack bestCoinPack = null;
		if(sortedPacks != null)
		{
			foreach(CoinPack pack in sortedPacks)
			{
				if(pack.ActualCoinsCount >= pMinimumCoins)
				{
					bestCoinPack = pack;
				}
			}
		}

		return bestCoinPack;
	}
	
	/// <summary>
	/// Requesting again on every settings update keeps product data in step with overridden store
	/// ids.
	/// </summary>
	protected override void PostLoad()
	{
		FetchAppStoreData();
		LiveSettingsManager.Instance.SettingsUpdated += FetchAppStoreData;
	}
	
	private void FetchAppStoreData()
	{
		foreach(CoinPack pack in CoinPacks)
		{
			PurchaseManager.Instance.RequestData(pack.ActualExternalStoreId);
		}
		
		PurchaseManager.Instance.RequestData(PermanentDoubleCoins.ActualExternalStoreId, PermanentStartFloor.ActualExternalStoreId, StarterPack.ActualExternalStoreId, HatAnd100k.ActualExternalStoreId);
	}
}
