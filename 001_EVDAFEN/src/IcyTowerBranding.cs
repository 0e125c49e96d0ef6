/*
 * Holds game-specific assets and settings as serialized fields on a branding manifest. Other code
 * reads them through IcyTowerBranding.Instance, as ShortcutBooster does when it instantiates
 * RocketBoosterPrefab. The nested classes let the inspector store a sprite as a
 * collection-and-name pair, and a sprite name mapping as a From/To pair.
 */
using UnityEngine;
using System;
using EVDAFEN;

/// <summary>
/// Supplies game-specific references to assets and behaviour
/// </summary>
public class IcyTowerBranding : EVDAFEN.BrandingManifest<IcyTowerBranding>
{
    /// <summary>
    /// Marked Serializable so Unity stores and shows it as a nested field in the inspector.
    /// </summary>
    [Serializable]
    public class SpriteReference
    {
        public tk2dSpriteCollectionData Data;
        public string SpriteId;

        /// <summary>
        /// Resolves SpriteId to an id within Data and switches the sprite to it. A null sprite is
        /// ignored, but Data must be assigned, because the lookup runs on it.
        /// </summary>
        public void SwitchTarget(tk2dBaseSprite pSprite)
        {
            if (pSprite != null)
            {
                pSprite.SwitchCollectionAndSprite(Data, Data.GetSpriteIdByName(SpriteId));
            }
        }
    }

    [Serializable]
    public class SpriteReplacement
    {
        public string From;
        public string To;
    }

    public string LanguageExtraSuffix;

    public TowerSkinManifest BaseTowerSkin;
    public StaticTowerSkinCollection TowerSkins;

    public Transform TowerBottom;
    public Transform SkyBackground;

    public EVDAFEN.TowerPieceStaticAssets GenericFloors;
    public StuntDatabaseExtras ExtraStunts;
    public SpriteReplacement[] StuntIconReplacements;

    public AudioClip MenuMusic;
    public AudioClip[] IngameMusic;

    public Material LogoMaterial;
    public Material LoadingScreenMaterial;

    public ParticleSystem HighJumpTrail;
    public ShortcutPower RocketBoosterPrefab;

    public SpriteReference UmbrellaPickupSprite;
    public UmbrellaPower UmbrellaPrefab;

    public SpriteReference TalkingHaroldSprite;

    public ClothesDataSet[] ClothingSets;
    public HatDataSet[] HatSets;
    public RewardTokenDataSet[] RewardTokenRewardSets;
    public BoosterDataSet BoosterData;
    public PowerupDataSet[] PowerupData;

    public string DefaultHatId;
    public int DefaultShirtColor;
    public int DefaultPantsColor;
    public int DefaultSkinColor;

    public string TowerLayoutClass;

    public TextAsset CreditsText;
}
