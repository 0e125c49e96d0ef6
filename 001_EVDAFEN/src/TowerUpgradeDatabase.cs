using UnityEngine;
using EVDAFEN;

/// <summary>
/// The data of the tower upgrades for each level; entry 0 is the level before any upgrade.
/// </summary>
public class TowerUpgradeDatabase : ScriptableDatabase<TowerUpgradeDatabase>
{
	public SlowerCollapseUpgradeData[] SlowerCollapse;
	public IncreasedStartFloorUpgradeData[] IncreasedStartFloor;

	/// <summary>
	/// The entry for the active profile's level of this upgrade; levels past the data get the last
	/// entry.
	/// </summary>
	public T GetUpgradeData<T>() where T : class
	{
		var levels = (SlowerCollapse as T[]) ?? (IncreasedStartFloor as T[]);
		if (levels == null || levels.Length == 0)
			throw new System.ArgumentException("No tower upgrade data for " + typeof(T));
		int level = PlayerProfileRegistry.Instance.ActiveProfile.UpgradeInventory.GetLevel<T>();
		return levels[Mathf.Clamp(level, 0, levels.Length - 1)];
	}
}
