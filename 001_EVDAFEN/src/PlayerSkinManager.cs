using UnityEngine;
using EVDAFEN;

/// <summary>
/// The body skins a player can wear, loaded from Resources/PlayerSkinManager. The first skin is the
/// default.
/// </summary>
public class PlayerSkinManager : ScriptableObject
{
	public class MaterialSet
	{
		public BodySkinManifest Skin;
		public Material BaseMaterial;
		public Material OverlayMaterial;
	}

	public BodySkinManifest[] Skins;

	public static PlayerSkinManager Instance
	{
		get { return Resources.Load<PlayerSkinManager>("PlayerSkinManager"); }
	}

	/// <summary>
	/// The skin named by the settings' SkinId (the first skin for an unknown id), with the materials
	/// of its colourised layers.
	/// </summary>
	public MaterialSet GetMaterialsForSettings(PlayerCustomizationSettings pSettings)
	{
		var skin = Skins[0];
		foreach (var candidate in Skins)
		{
			if (candidate.name == pSettings.SkinId)
				skin = candidate;
		}
		return new MaterialSet {
			Skin = skin,
			BaseMaterial = GetFirstMaterial(skin.ColorizedBodySprite),
			OverlayMaterial = GetFirstMaterial(skin.ColorizedOverlaySprite)
		};
	}

	protected static Material GetFirstMaterial(tk2dSpriteCollectionData pCollection)
	{
		if (pCollection == null || pCollection.materials == null || pCollection.materials.Length == 0)
			return null;
		return pCollection.materials[0];
	}
}
