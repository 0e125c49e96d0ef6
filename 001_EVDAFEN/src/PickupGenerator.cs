using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// Puts the coins and power-ups of the round in the tower: each new floor's coin formation and
/// power-up as the layout says, coin walls, single coins and registered pickups; it takes them away
/// once taken or below the level generator's low bound, keeping coins for reuse.
/// </summary>
public class PickupGenerator : MonoBehaviour, IPickupProvider
{
	public GameContext GameContext;

	public CoinPickup CoinPrefab;
	/// <summary>
	/// One is drawn for each floor that gets a power-up.
	/// </summary>
	public Pickup[] PowerupPrefabs;

	/// <summary>
	/// Coins and power-ups float this far above their floor.
	/// </summary>
	public float HeightAboveFloor = 1.4f;

	/// <summary>
	/// With extra power-up spawning on, a floor without one gets one at this chance.
	/// </summary>
	public float ExtraPowerupChance = 1.0f / 24.0f;

	/// <summary>
	/// From these levels on a coin may be worth 2 or 3, at these chances.
	/// </summary>
	public int DoubleCoinFromLevel = 100;
	public float DoubleCoinChance = 0.2f;
	public int TripleCoinFromLevel = 300;
	public float TripleCoinChance = 0.1f;

	protected LinkedList<CoinPickup> _coinPickups = new LinkedList<CoinPickup>();
	protected LinkedList<Pickup> _pickups = new LinkedList<Pickup>();
	protected Stack<CoinPickup> _coinPool = new Stack<CoinPickup>();
	protected bool _isExtraPowerupSpawningEnabled;

	public LinkedList<CoinPickup> CoinPickups
	{
		get { return _coinPickups; }
	}

	public LinkedList<Pickup> Pickups
	{
		get { return _pickups; }
	}

	public bool IsExtraPowerupSpawningEnabled
	{
		get { return _isExtraPowerupSpawningEnabled; }
		set { _isExtraPowerupSpawningEnabled = value; }
	}

	protected void Start()
	{
		GameContext.LevelGenerator.FloorCreated += OnFloorCreated;
		GameContext.GameStarting += OnGameStarting;
	}

	/// <summary>
	/// A new round starts with no pickups in the tower.
	/// </summary>
	protected void OnGameStarting()
	{
		foreach (CoinPickup coin in _coinPickups) {
			RecycleCoin( coin );
		}
		_coinPickups.Clear();
		foreach (Pickup pickup in _pickups) {
			if (pickup != null) {
				Destroy( pickup.gameObject );
			}
		}
		_pickups.Clear();
	}

	protected void OnFloorCreated(Floor pFloor)
	{
		ITowerLayout layout = GameContext.TowerLayout;
		float centre = (pFloor.Left + pFloor.Right) / 2.0f;
		float height = pFloor.OriginalHeight + HeightAboveFloor;

		CoinFormation formation;
		if (pFloor.Width > 0.0f && layout.GetCoinFormationForFloor( pFloor, out formation )) {
			CoinType type = (CoinType)(GetRandomCoinValue( pFloor.OriginalHeight ) - 1);
			for (int i = 0; i + 1 < formation.Positions.Length; i += 2) {
				GenerateCoin( new Vector2( centre + formation.Positions[i] * formation.Spacing, height + formation.Positions[i + 1] * formation.Spacing ), type );
			}
		}

		bool powerup = layout.GetPowerupForFloor( pFloor ) || (_isExtraPowerupSpawningEnabled && Random.value < ExtraPowerupChance);
		if (powerup && PowerupPrefabs != null && PowerupPrefabs.Length > 0) {
			Pickup pickup = (Pickup)Instantiate( PowerupPrefabs.Choose() );
			pickup.ResetAndPlace( GameContext, new Vector2( pFloor.Width > 0.0f ? centre : 0.0f, height ), transform );
			RegisterPickup( pickup );
		}
	}

	public CoinPickup GenerateCoin(Vector2 pPosition)
	{
		return GenerateCoin( pPosition, (CoinType)(GetRandomCoinValue( pPosition.y ) - 1) );
	}

	public CoinPickup GenerateCoin(Vector2 pPosition, CoinType pType)
	{
		CoinPickup coin = _coinPool.Count > 0 ? _coinPool.Pop() : (CoinPickup)Instantiate( CoinPrefab );
		coin.gameObject.SetActive( true );
		coin.ResetAndPlace( GameContext, pPosition, transform, pType );
		_coinPickups.AddLast( coin );
		return coin;
	}

	/// <summary>
	/// Places pPattern's coins with its bottom row at pOrigin's height, centred on pOrigin.x.
	/// </summary>
	public void GenerateCoinPattern(Vector2 pOrigin, CoinPattern pPattern)
	{
		for (int row = 0; row < pPattern.Rows.Length; row++) {
			string line = pPattern.Rows[row];
			float y = pOrigin.y + (pPattern.Rows.Length - 1 - row) * pPattern.Spacing;
			for (int column = 0; column < line.Length; column++) {
				int value = line[column] - '0';
				if (value >= 1 && value <= 3) {
					GenerateCoin( new Vector2( pOrigin.x + (column - (line.Length - 1) / 2.0f) * pPattern.Spacing, y ), (CoinType)(value - 1) );
				}
			}
		}
	}

	/// <summary>
	/// Power-ups lying below pHeight go out of the game.
	/// </summary>
	public void HidePowerupsBelow(float pHeight)
	{
		foreach (Pickup pickup in _pickups) {
			if (pickup != null && pickup.IsPowerup && !pickup.HasBeenTaken && pickup.Position.y < pHeight) {
				pickup.RemoveFromGame();
			}
		}
	}

	/// <summary>
	/// Hands a pickup made elsewhere to the generator: it can now be taken, and is removed once
	/// taken or vanished.
	/// </summary>
	public void RegisterPickup(Pickup pPickup)
	{
		_pickups.AddLast( pPickup );
	}

	/// <summary>
	/// 1, 2 or 3; the higher coins only from their levels on.
	/// </summary>
	public int GetRandomCoinValue(float pHeight)
	{
		int level = GameContext.TowerLayout.GetFloorLevelAtHeight( pHeight );
		float dice = Random.value;
		if (level >= TripleCoinFromLevel && dice < TripleCoinChance) {
			return 3;
		}
		if (level >= DoubleCoinFromLevel && dice < TripleCoinChance + DoubleCoinChance) {
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Entries are dropped here, not when taken, so a collector walking the lists keeps its place.
	/// </summary>
	protected void Update()
	{
		float lowBound = GameContext.LevelGenerator.LowBound;

		LinkedListNode<CoinPickup> coinNode = _coinPickups.First;
		while (coinNode != null) {
			LinkedListNode<CoinPickup> next = coinNode.Next;
			if (coinNode.Value.HasBeenTaken || coinNode.Value.Position.y < lowBound) {
				RecycleCoin( coinNode.Value );
				_coinPickups.Remove( coinNode );
			}
			coinNode = next;
		}

		LinkedListNode<Pickup> node = _pickups.First;
		while (node != null) {
			LinkedListNode<Pickup> next = node.Next;
			if (node.Value == null || node.Value.HasBeenTaken) {
				if (node.Value != null) {
					Destroy( node.Value.gameObject );
				}
				_pickups.Remove( node );
			}
			node = next;
		}
	}

	protected void RecycleCoin(CoinPickup pCoin)
	{
		if (pCoin == null) {
			return;
		}
		pCoin.RemoveFromGame();
		pCoin.gameObject.SetActive( false );
		_coinPool.Push( pCoin );
	}
}
