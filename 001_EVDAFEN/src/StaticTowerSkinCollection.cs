/*
 * Asset listing tower skin manifests, with a lookup by Id that returns null when none match.
 */
using UnityEngine;

public class StaticTowerSkinCollection : ScriptableObject
{
	public TowerSkinManifest[] Skins;
	
	public TowerSkinManifest GetSkin(string pId)
	{
		foreach(TowerSkinManifest skin in Skins)
		{
			if(skin.Id == pId)
			{
				return skin;	
			}	
		}
		return null;
	}
}
