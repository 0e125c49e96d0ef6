/*
 * Holds the serialized collectible definitions and answers lookups over them. It gives a count, a
 * copy sorted by SortOrder, and a linear search by Id.
 */
using System;
using System.Collections.Generic;
using EVDAFEN;

public class CollectibleDatabase : ScriptableDatabase<CollectibleDatabase>
{
    [Serializable]
    public class CollectibleData
    {
        public string Id;
        public string RewardTokenIconId;

        public string NameStringId;
        public string DescriptionStringId;

        public int SortOrder;
    }

    public CollectibleData[] Collectibles;

    public int GetAvailableCollectibleCount()
    {
        return Collectibles.Length;
    }

    public IEnumerable<CollectibleData> SortedCollectibles
    {
        get
        {
            List<CollectibleData> result = new List<CollectibleData>(Collectibles);
            result.Sort(delegate(CollectibleData lhs, CollectibleData rhs)
            {
                // When two entries share a SortOrder, their localized names are compared, so their
                // order depends on the active language.
                return lhs.SortOrder == rhs.SortOrder ? LanguageManager.Instance.GetText(lhs.NameStringId).CompareTo(LanguageManager.Instance.GetText(rhs.NameStringId)) 
                                                      : lhs.SortOrder.CompareTo(rhs.SortOrder);
            });

            return result;
        }
    }

    public CollectibleData GetCollectible(string pId)
    {
        foreach (CollectibleData data in Collectibles)
        {
            if (data.Id == pId)
            {
                return data;
            }
        }
        // Returns null when no Id matches. If Ids repeat, the first in the array wins.
        return null;
    }
}
