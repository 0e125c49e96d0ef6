/*
 * Serializable holder for the floor number font and special floor skins, with a lookup that
 * returns null when no skin has the Id.
 */
using UnityEngine;

namespace EVDAFEN
{
	[System.Serializable]
	public class TowerPieceStaticAssets
	{
		public tk2dFont FloorNumberFont;
		public FloorSkin[] SpecialFloorSkins;
		
		public FloorSkin GetSpecialFloorSkin(string pSkinId)
		{
			foreach(FloorSkin skin in SpecialFloorSkins)
			{
				if(skin.Id == pSkinId)
				{
					return skin;
				}
			}
			return null;
		}
	}
}
