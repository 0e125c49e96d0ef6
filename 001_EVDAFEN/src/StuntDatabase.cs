/*
 * Stunt data with the coin buyout pricing. After loading, it builds AllStunts from the base stunts
 * plus the branding's extra stunts, and FindStunt searches that merged array.
 */
using EVDAFEN;
using System;
using System.Collections.Generic;
 

[Serializable]
public class StuntDatabase : ScriptableDatabase<StuntDatabase>
{
	public Stunt[] Stunts;

 	public int BuyoutCoinCostBase;
	public int BuyoutCoinCostPerPoint;
	
	public Stunt[] AllStunts;
	
	protected override void PostLoad ()
	{
		StuntDatabaseExtras extras = BrandingManifest<IcyTowerBranding>.Instance.ExtraStunts;
		
		// Without extras, AllStunts is the same array as Stunts, null entries included.
		if (extras == null)
		{
			AllStunts = Stunts;
		}
		else
		{
			var stunts = new List<Stunt>();
			
			foreach(Stunt baseStunt in Stunts)
			{
				if (baseStunt != null)
				{
					stunts.Add(baseStunt);
				}
			}
			
			foreach(StuntDatabaseExtras.Entry entry in extras.Entries)
			{
				if (entry.Stunt != null)
				{
					// Extras are inserted in list order, so a later insert can shift earlier ones.
					// For example, base [A,B,C] with an extra X at position 1 gives [A,X,B,C].
					// Each position must lie within the list's current count.
					stunts.Insert(entry.Position, entry.Stunt);
				}
			}
			
			AllStunts = stunts.ToArray();
		}
	}
	
	public Stunt FindStunt(string pId)
	{
		foreach (Stunt stunt in AllStunts)
		{
			// Null entries are skipped; they stay in AllStunts only when it is the Stunts array
			// itself.
			if (stunt != null && stunt.Id == pId) return stunt;
		}
		return null;
	}
}
