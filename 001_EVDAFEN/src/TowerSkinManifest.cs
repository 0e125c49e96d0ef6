/*
 * Asset describing one tower skin by Id: its floor skin, four lists of background prefabs each
 * with a weight, and segment sizes, with the floor segment width fixed at 1.
 */
using UnityEngine;

public class TowerSkinManifest : ScriptableObject
{
	[System.Serializable]
	public class BackgroundEntry
	{
		public Transform Prefab;
		public float Weight;
	}
	
	public string Id;
	public FloorSkin Floors;
	public BackgroundEntry[] Backgrounds;
	public BackgroundEntry[] BackgroundsHalf;
	public BackgroundEntry[] BackgroundsTop;
	public BackgroundEntry[] BackgroundsBottom;
	public float BackgroundSegmentHeight = 1.0f;

	public float FloorBaseSegmentWidth
	{
		get {
			return 1f;
		}
	}
}
