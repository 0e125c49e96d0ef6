using UnityEngine;

/// <summary>
/// The coin magnet power-up: taken, it puts a magnet on the player that pulls coins in for as long as
/// the bought magnet level gives. Locked until the magnet is bought.
/// </summary>
public class MagnetPickup : Pickup
{
	public CoinMagnet MagnetPrefab;
	public MagnetUpgradeData[] UpgradeData;

	private void Awake()
	{
		base.Awake();
		_collisionRadius = 1.0f;
	}

	protected override void OnPickup(Player pTakingPlayer)
	{
		CoinMagnet magnet = CoinMagnet.Activate(pTakingPlayer, MagnetPrefab);
		Destroy(magnet.gameObject, GetUpgradeData(UpgradeData).Seconds);
	}

	protected override void OnRestart() {}

	public override bool IsUnlocked
	{
		get { return GetUpgradeLevel<MagnetUpgradeData>() > 0; }
	}

	public override int GetLevel()
	{
		return GetUpgradeLevel<MagnetUpgradeData>();
	}
}
