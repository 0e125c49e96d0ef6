using UnityEngine;

/// <summary>
/// While active on a player, pulls the coins within Radius towards it.
/// </summary>
public class CoinMagnet : MonoBehaviour
{
	public float Radius = 6.0f;
	public float AttractAcceleration = 120.0f;

	protected Player _player;

	/// <summary>
	/// Puts a copy of pPrefab on the player and starts pulling.
	/// </summary>
	public static CoinMagnet Activate(Player pPlayer, CoinMagnet pPrefab)
	{
		CoinMagnet magnet = (CoinMagnet)Instantiate( pPrefab );
		magnet.transform.parent = pPlayer.transform;
		magnet.transform.localPosition = Vector3.zero;
		magnet._player = pPlayer;
		return magnet;
	}

	/// <summary>
	/// Stops and removes a magnet; null is ignored.
	/// </summary>
	public static void Deactivate(CoinMagnet pMagnet)
	{
		if (pMagnet != null) {
			pMagnet._player = null;
			Destroy( pMagnet.gameObject );
		}
	}

	protected void Update()
	{
		if (_player == null || _player.GameContext.IsPaused) {
			return;
		}
		Vector2 position = _player.Movement.Position;
		foreach (CoinPickup coin in _player.GameContext.PickupGenerator.CoinPickups) {
			if (coin.CanBeTaken && (coin.Position - position).sqrMagnitude < Radius * Radius) {
				coin.AttractTowards( _player.transform, AttractAcceleration );
			}
		}
	}
}
