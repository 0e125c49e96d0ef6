using UnityEngine;

/// <summary>
/// The umbrella power-up: taken, it opens the branding's umbrella over the player, which floats it up
/// as high as the bought umbrella level gives. Locked until the umbrella is bought.
/// </summary>
public class UmbrellaPickup : Pickup
{
	public UmbrellaUpgradeData[] UpgradeData;

	private void Awake()
	{
		base.Awake();
		_collisionRadius = 1.0f;
	}

	protected override void OnPickup(Player pTakingPlayer)
	{
		UmbrellaUpgradeData data = GetUpgradeData(UpgradeData);
		UmbrellaPower power = (UmbrellaPower)Instantiate(IcyTowerBranding.Instance.UmbrellaPrefab);
		power.transform.parent = pTakingPlayer.transform;
		power.RemoveCollidingPowerFromPlayer(pTakingPlayer);
		power.SwitchedOff += () => Destroy(power.gameObject);
		power.SwitchOn(pTakingPlayer, data.Height, data.Speed, false, true);
	}

	protected override void OnRestart() {}

	public override bool IsUnlocked
	{
		get { return GetUpgradeLevel<UmbrellaUpgradeData>() > 0; }
	}

	public override int GetLevel()
	{
		return GetUpgradeLevel<UmbrellaUpgradeData>();
	}
}
