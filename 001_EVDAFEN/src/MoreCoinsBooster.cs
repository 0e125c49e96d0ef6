/*
 * Adds coins to floors while the booster exists: it subscribes to FloorCreated in Start and
 * unsubscribes in OnDestroy, and also counts one use in the active profile's stats.
 */
using UnityEngine;

public class MoreCoinsBooster : BoosterGameplayEffect {
	public float CoinFormationFrequencyModifier;

	protected void Start() {
		base.Start();

		EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile.Stats.BoosterUsesCoinucopia++;

		GameContext.LevelGenerator.FloorCreated += OnFloorCreated;
	}

	protected void OnDestroy() {
		GameContext.LevelGenerator.FloorCreated -= OnFloorCreated;
	}

	void OnFloorCreated(Floor pFloor) {
		var width = (GameContext.TowerLayout.FullWidthInSegments - 2) * 0.5f * GameContext.TowerLayout.SegmentBaseWidth;

		// The sum lies between 0.7 and 2.15, so each floor gets 0, 1 or 2 coins, placed at random
		// across the inner width, 1.4 above the floor.
		int coins = Mathf.FloorToInt(0.7f + UnityEngine.Random.value * 1.2f + UnityEngine.Random.value * 0.25f);

		for(int i = 0; i < coins; i++) {
			GameContext.PickupGenerator.GenerateCoin(new Vector2((UnityEngine.Random.value - 0.5f) * 2.0f * width, pFloor.OriginalHeight + 1.4f));
		}
	}
}
