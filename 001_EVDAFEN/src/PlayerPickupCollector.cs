/*
 * Each frame, collects pickups near the player with circle tests against the pickup provider's
 * general and coin lists, and reports each collection through events. Coin values are scaled by a
 * multiplier that gains one for the whole round when the active profile owns the permanent
 * double-coin unlock. The first coin of a round stores the highest floor reached before it in the
 * player's stats.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using EVDAFEN;

[RequireComponent(typeof(Player))]
public class PlayerPickupCollector : MonoBehaviour {

	public event Action<int> CollectedCoin;
	public event Action<Upgrades> CollectedPowerup;
	public event Action CollectedRewardToken;
	
	public float PickupCollectionRadius;
	public bool AllowTakingPickups = true;
	protected int _coinValueMultiplier = 1;
	/// <summary>
	/// Defaults to 1. OnGameStarting adds one and OnGameEnded removes it, so the two calls must
	/// pair or the bonus builds up across rounds.
	/// </summary>
	public int CoinValueMultiplier {
		get {
			return _coinValueMultiplier;
		}
		set {
			_coinValueMultiplier = value;
		}
	}
	
	protected IPickupProvider PickupProvider {
		get {
			return Player.GameContext.PickupGenerator;
		}
	}
	
	protected Player Player;
	protected bool _hasTakenACoin;
	
	protected void Awake() {
		Player = GetComponent<Player>();
	}
	
	protected void Start() {
		Player.GameContext.GameStarting += OnGameStarting;
		Player.GameContext.GameEnded += OnGameEnded;
	}
	
	protected void OnGameStarting() {
		if (PlayerProfileRegistry.Instance.ActiveProfile.OwnsPermanentDoubleCoinUnlock) {
			CoinValueMultiplier++;
		}
	}
	
	protected void OnGameEnded() {
		if (PlayerProfileRegistry.Instance.ActiveProfile.OwnsPermanentDoubleCoinUnlock) {
			CoinValueMultiplier--;
		}
		_hasTakenACoin = false;
	}
	
	protected void Update() {
		if (PickupProvider != null && AllowTakingPickups) {
			Vector2 playerTestPoint = Player.Movement.Position;
			// The test circle is centred one collection radius above the player's position.
			playerTestPoint.y += PickupCollectionRadius;
			for (LinkedListNode<Pickup> node = PickupProvider.Pickups.First; node != null; node = node.Next) {
				if (node.Value.CanBeTaken) {
					float sqrDistance = (node.Value.Position - playerTestPoint).sqrMagnitude;
					float radius = PickupCollectionRadius + node.Value.CollisionRadius;
					// Comparing squared distances avoids a square root: radii 2 and 1 collect when
					// the squared distance is under 9.
					if (sqrDistance < radius * radius) {
						node.Value.Take(Player);
						if (CollectedPowerup != null) {
							CollectedPowerup(node.Value.Type);
						}
					}
				}
			}
			// Coins are kept in their own list; Take credits them through OnCoinCollected.
			for (LinkedListNode<CoinPickup> node = PickupProvider.CoinPickups.First; node != null; node = node.Next) {
				if ((node.Value.Position - playerTestPoint).sqrMagnitude < Mathf.Pow(PickupCollectionRadius + node.Value.CollisionRadius, 2))
					node.Value.Take(Player);
			}
		}
	}

	/// <summary>
	/// Called when a coin is taken; a value of 5 with multiplier 2 is reported as 10.
	/// </summary>
	public void OnCoinCollected(int pValue) {
		if (CollectedCoin != null) {
			int fullValue = pValue * CoinValueMultiplier;
			CollectedCoin(fullValue);
		}
		// Only the first coin of a round updates HighestFloorWithoutCoins, keeping the larger of
		// the stored value and this round's highest floor; OnGameEnded clears the flag.
		if (!_hasTakenACoin) {
			_hasTakenACoin = true;
			PlayerStats stats = PlayerProfileRegistry.Instance.ActiveProfile.Stats;
			stats.HighestFloorWithoutCoins =
				Mathf.Max(stats.HighestFloorWithoutCoins, Player.GameContext.HighestFloorLevelThisRound);
		}
	}

	public void OnRewardTokenCollected() {
		if (CollectedRewardToken != null) {
			CollectedRewardToken();
		}
	}
}
