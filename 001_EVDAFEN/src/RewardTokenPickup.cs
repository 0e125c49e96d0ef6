/*
 * A pickup that is always unlocked and reports level 1. When taken, it logs an "IceCubeTaken"
 * metric and notifies the taking player's PickupCollector.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardTokenPickup : Pickup
{
    /// <summary>
    /// A single empty static dictionary is passed with every log call.
    /// </summary>
    protected static Dictionary<string, string> _metricEventParams = new Dictionary<string, string>();

    private void Awake()
    {
		base.Awake();
		
		// this helps the UFO pickup.
		_collisionRadius = 2.0f;
	}

    protected override void OnPickup(Player pTakingPlayer)
    {
        EVDAFEN.IcyTowerMetrics.LogEvent(
            "IceCubeTaken",
            _metricEventParams,
            EVDAFEN.IcyTowerMetrics.StandardParams.Default
            );

        pTakingPlayer.PickupCollector.OnRewardTokenCollected();
    }

    protected override void OnRestart() {}

    public override bool IsUnlocked
    {
        get { return true; }
    }

    public override int GetLevel()
    {
        return 1;
    }
}
