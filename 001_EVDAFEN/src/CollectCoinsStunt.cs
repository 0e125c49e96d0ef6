using UnityEngine;

/// <summary>
/// Stunt: collect Coins coins over any number of rounds; the count is kept in the profile.
/// </summary>
public class CollectCoinsStunt : Stunt
{
	public int Coins;

	public override int GetPersistentProgressGoal()
	{
		return Coins;
	}

	protected override void OnGameStarted()
	{
		_gameContext.Player.PickupCollector.CollectedCoin += OnCollectedCoin;
	}

	protected override void OnGameEnded()
	{
		_gameContext.Player.PickupCollector.CollectedCoin -= OnCollectedCoin;
	}

	protected void OnCollectedCoin(int pValue)
	{
		if (!IsCompleted && AddPersistentProgress(pValue) >= Coins)
			Complete();
	}
}
