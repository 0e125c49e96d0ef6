/*
 * On each milestone the script picks a weighted coin pattern for that milestone's level and spawns
 * it at x = 0 above the milestone height. If the player has a ShortcutPower active, the pattern is
 * spawned at once using ShortcutPowerOffset. Otherwise it is spawned 0.2 seconds later using
 * Offset.
 */
using System.Collections;
using UnityEngine;

public class CoinWallGenerator : MonoBehaviour
{
	public MilestoneDetector MilestoneDetector;

	public PickupGenerator PickupGenerator;
	
	public float Offset;
	
	public float ShortcutPowerOffset;
	
	protected void Awake()
	{
		MilestoneDetector.MilestoneReached += OnMilestoneReached ;
	}

	protected void OnMilestoneReached(int pMilestone, float pHeight)
	{
		// Milestone 1 maps to reward level 0, and milestone 0 gives -1, for which the database
		// returns null, so nothing spawns.
		var level = pMilestone - 1;
		
		var rewardEntry = CoinPatternRewardDatabase.Instance.GetRandomEntryFromLevel(level);
		
		if(rewardEntry != null)
		{
			var hasShortcutPower = false;
			foreach (var power in MilestoneDetector.GameContext.Player.ActivePowers)
			{
				if (power is ShortcutPower)
				{
					hasShortcutPower = true;
					break;
				}
			}
			
			if (hasShortcutPower)
			{
				PickupGenerator.GenerateCoinPattern(new Vector2(0, pHeight + ShortcutPowerOffset), rewardEntry.Pattern);
			}
			else
			{
				StartCoroutine(SpawnCoins(0.2f, rewardEntry.Pattern, pHeight + Offset));
			}
		}
	}
	
	protected IEnumerator SpawnCoins(float pDelay, CoinPattern pPattern, float pHeight)
	{
		yield return new WaitForSeconds(pDelay);
		PickupGenerator.GenerateCoinPattern(new Vector2(0, pHeight), pPattern);
	}
}
