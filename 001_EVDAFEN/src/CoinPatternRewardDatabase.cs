/*
 * Stores coin-pattern rewards grouped by level, each with a probability weight, and picks one
 * entry from a level at random in proportion to those weights.
 */
using System;
using EVDAFEN; // for ScriptableDatabase
using UnityEngine;
using Random=UnityEngine.Random;

public class CoinPatternRewardDatabase : ScriptableDatabase<CoinPatternRewardDatabase>
{
    [Serializable]
    public class RewardEntry
    {
        public CoinPattern Pattern;

        public float ProbabilityWeight = 1.0f;
    }
    
    [Serializable]
    public class Level
    {
        public RewardEntry[] Rewards;
    }
    
    public Level[] Levels;
	
	public int LevelCount
    {
        get { return Levels.Length; }
    }

    public RewardEntry GetRandomEntryFromLevel(int pLevel)
    {
        if(pLevel < 0)
        {
            return null;
        }
        
        // A level past the end reuses the last level's rewards, so every milestone beyond the
        // table draws from the final level.
        pLevel = Mathf.Min(pLevel, Levels.Length - 1);

        var rewards = Levels[pLevel].Rewards;

        var totalWeight = 0.0f;
        foreach (var current in rewards)
        {
            totalWeight += current.ProbabilityWeight;
        }

        if (totalWeight <= 0.0f)
        {
            return null;
        }

        // Picks a point along the summed weights and walks the entries until it is used up. With
        // weights 1 and 3 and dice 2.5, the first entry leaves 1.5 and the second leaves -1.5, so
        // the second is returned.
        var dice = Random.value * totalWeight;

        foreach (var current in rewards)
        {
            dice -= current.ProbabilityWeight;

            if (dice <= 0.0f)
            {
                return current;
            }
        }

        return null;
    }
}
