using System;

// The per-level data of each upgrade. Their type names are the keys the upgrade levels are saved
// under (UpgradeInventory), so they stay global and keep their names.

[Serializable]
public class GenericUpgradeData
{
}

[Serializable]
public class CoinValueUpgradeData
{
}

[Serializable]
public class CartwheelUpgradeData
{
}

[Serializable]
public class MagnetUpgradeData
{
	/// <summary>
	/// How long the magnet pulls coins in.
	/// </summary>
	public float Seconds;
}

[Serializable]
public class UmbrellaUpgradeData
{
	/// <summary>
	/// How far the umbrella floats the player up, and how fast.
	/// </summary>
	public float Height;
	public float Speed;
}

[Serializable]
public class WallWalkingUpgradeData
{
}

[Serializable]
public class BigCoinUpgradeData
{
}

[Serializable]
public class SlowerCollapseUpgradeData
{
	/// <summary>
	/// Seconds between two speed-ups of the rising death line.
	/// </summary>
	public float Seconds;
}

[Serializable]
public class IncreasedStartFloorUpgradeData
{
	public int StartFloor;
}
