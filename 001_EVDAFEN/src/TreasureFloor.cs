/*
 * A chest floor that pays out on the first landing only. It raises the game's shared treasure
 * counter, draws a counter-dependent number of random coin values, credits each one to the player,
 * and shows coins in delayed bursts. The coin prefab and sounds come from the skin's ExtraAssets
 * by fixed index.
 */
using System.Collections;
using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;

public class TreasureFloor : SpecialFloorBehavior
{
	private const int AssetIndex_CoinPrefab = 0;
	private const int AssetIndex_CoinSound1 = 1;
	private const int AssetIndex_CoinSound2 = 2;
	private const int AssetIndex_CoinSound3 = 3;
	
	private const string AnimationIdle = "idle";
	private const string AnimationOpenEmpty = "open_empty";
	private const string AnimationOpenFull = "open_full";

	private const int MaxJumps = 1;
	private const int MaxTreasureCounter = 999999;

	private int _bounces;
	private int _coinsAwardedLastJump;
	
	public int CoinsAwardedLastJump { get { return _coinsAwardedLastJump; } }

	protected void Start()
	{
		_myFloor.PlayerLandedOn += OnPlayerLandedOn;
		PlayAnimation(AnimationIdle);
	}

	protected void OnDestroy()
	{
		if(_myFloor)
			_myFloor.PlayerLandedOn -= OnPlayerLandedOn;
	}
	
	protected void OnPlayerLandedOn(Player pPlayer)
	{
		// Every landing is counted, so only the first one passes the MaxJumps check.
		++_bounces;

		if(_bounces <= MaxJumps)
		{
			if(_bounces == 1)
				PlayAnimation(AnimationOpenEmpty);
			else
				PlayAnimation(AnimationOpenFull);

			// The counter lives in the game context, so the first landing on every chest raises
			// it.
			_myFloor.GameContext.TreasureCounter = Mathf.Min(MaxTreasureCounter, _myFloor.GameContext.TreasureCounter + 1);
			_coinsAwardedLastJump = 0;
			List<int> coinValues = new List<int>();
			for(var i = 0; i < GetCoinRewardForCounter(_myFloor.GameContext.TreasureCounter); ++i)
			{
				int value = _myFloor.GameContext.PickupGenerator.GetRandomCoinValue(_myFloor.Height);
				_coinsAwardedLastJump += value;
				coinValues.Add(value);
			}

			StartCoroutine(DelaySpawnCoins(0.12f, 0.16f, coinValues.ToArray()));
			Debug.Log("Awarded coin value: " + _coinsAwardedLastJump);
		}
		else
		{
			_coinsAwardedLastJump = 0;
		}
	}

	/// <summary>
	/// Counters 1 to 4 give that many coins; from 5 on, the reward is 5 plus one for every three
	/// further counts, capped at 12 from counter 26. For example, counter 11 gives 5 + 6/3 = 7.
	/// </summary>
	private int GetCoinRewardForCounter(int pCounter)
	{
		if(pCounter < 5)
		{
			return pCounter;
		}
		return Mathf.Min(12, 5 + (pCounter - 5) / 3);
	}
	
	/// <summary>
	/// Spawns six at a time while more than 12 remain, splits 7 to 12 into near-halves, then spawns
	/// the rest; for example, 9 becomes 5 then 4, and 12 becomes 6 then 6.
	/// </summary>
	private IEnumerator DelaySpawnCoins(float pStartingDelay, float pIntermediateDelay, int[] pValues)
	{
		int idxCounter = 0;
		
		yield return new WaitForSeconds(pStartingDelay);
		
		while(pValues.Length - idxCounter > 12)
		{
			SpawnCoins(pValues, idxCounter, 6);
			idxCounter += 6;
			
			yield return new WaitForSeconds(pIntermediateDelay);
		}
		
		if(pValues.Length - idxCounter > 6)
		{
			int half = Mathf.CeilToInt((pValues.Length - idxCounter) / 2f);
			SpawnCoins(pValues, idxCounter, half);
			idxCounter += half;
			
			yield return new WaitForSeconds(pIntermediateDelay);
		}
		
		if(pValues.Length - idxCounter > 0)
		{
			SpawnCoins(pValues, idxCounter, pValues.Length - idxCounter);
		}
	}
	
	private void SpawnCoins(int[] pValues)
	{
		SpawnCoins(pValues, 0, pValues.Length);
	}
	
	private void SpawnCoins(int[] pValues, int pIdx, int pCount)
	{
		for(var i = 0; i < pCount; ++i)
		{
			// The coin is credited here, whether or not a visible coin can be made.
			_myFloor.GameContext.Player.PickupCollector.OnCoinCollected(pValues[pIdx + i]);
			
			float xOffset = 0;
			float initialVelocity = 0f, velocityDecay = 1f;
			if(pCount > 1)
			{
				// Coins fan out across a half cosine. For 3 coins, arc is -1, 0, 1, giving x
				// offsets of about -0.93, 0, 0.93, and the middle coin gets a decay factor of
				// 1.115.
				float arc = -Mathf.Cos(Mathf.PI * i / (pCount - 1));
				initialVelocity = arc * (1f + pCount * 0.01f);
				xOffset = initialVelocity * 0.9f;
				velocityDecay = 1f + (0.1f + 0.005f * pCount) * Mathf.Sin(Mathf.PI * i / (pCount - 1));
			}
			
			var coin = MakeCoin();
			
			if(coin != null)
			{
				coin.Show(pValues[pIdx + i], new Vector3((_myFloor.Left + _myFloor.Right) / 2f + xOffset, _myFloor.Height, 0f), 
					initialVelocity, velocityDecay);
			}
		}
		
		var assets = _myFloor.Skin.ExtraAssets;
		var soundAssetIndex = AssetIndex_CoinSound1 + Mathf.Min(3, pCount) - 1; // count = 1 uses first sound, 2 second, 3 or more use last one
		if(assets == null || assets.Length < soundAssetIndex + 1)
		{
			Debug.LogWarning(string.Format("Please set extra asset #{0} to coin sound effect", soundAssetIndex));
		}
		else
		{
			EVDAFEN.Audio.Play(assets[soundAssetIndex] as AudioClip);
		}
	}
	
	private TreasureCoin MakeCoin()
	{
		var assets = _myFloor.Skin.ExtraAssets;
		if(assets == null || assets.Length < AssetIndex_CoinPrefab + 1)
		{
			Debug.LogWarning(string.Format("Please set extra asset #{0} to treasure coin prefab", AssetIndex_CoinPrefab));
			return null;
		}
		
		var coinObject = Instantiate(assets[AssetIndex_CoinPrefab]) as GameObject;
		// A prefab without TreasureCoin is destroyed again, and no coin is shown.
		var coinBehavior = coinObject.GetComponent<TreasureCoin>();
		if(coinBehavior != null)
			return coinBehavior;
		
		Debug.LogWarning("Treasure coin lacked proper behavior");
		Destroy(coinObject);
		return null;
	}
}
