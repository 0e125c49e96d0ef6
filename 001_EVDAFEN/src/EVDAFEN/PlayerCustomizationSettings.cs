/*
 * Holds the character's looks. The constructor fills the hat and colours from the branding
 * manifest, Serialize writes all five values under fixed keys, and Deserialize reads them back,
 * overwriting a field only when its key has the right JSON type, so partial data keeps the
 * branding defaults.
 */
using EVDAFEN.JSON;

namespace EVDAFEN
{
    /// <summary>
    /// How the player's character looks: body skin, hat and colour indices.
    /// </summary>
    public class PlayerCustomizationSettings
    {
        public const string DefaultSkinId = "Default";

        /// <summary>
        /// The only look whose default comes from a constant rather than the branding.
        /// </summary>
        public string SkinId = DefaultSkinId;
        public string HatId;
        public int ShirtColor;
        public int PantsColor;
        public int SkinColor;

        /// <summary>
        /// The branding's default hat and colours.
        /// </summary>
        public PlayerCustomizationSettings()
        {
            var branding = BrandingManifest<IcyTowerBranding>.Instance;
            HatId = branding.DefaultHatId;
            ShirtColor = branding.DefaultShirtColor;
            PantsColor = branding.DefaultPantsColor;
            SkinColor = branding.DefaultSkinColor;
        }

        public JValue Serialize()
        {
            // These keys must match the ones Deserialize reads, or saved looks fall back to
            // defaults on load.
            var json = JValue.EmptyObject;
            json["SkinId"] = SkinId;
            json["HatId"] = HatId;
            json["ShirtColor"] = ShirtColor;
            json["PantsColor"] = PantsColor;
            json["SkinColor"] = SkinColor;
            return json;
        }

        /// <summary>
        /// A missing value keeps its default.
        /// </summary>
        public void Deserialize(JValue pJson)
        {
            // Anything but an object, such as a missing "customization" entry, leaves every field
            // at its current value.
            if (!pJson.IsObject)
                return;

            if (pJson["SkinId"].IsString)
                SkinId = pJson["SkinId"];
            if (pJson["HatId"].IsString)
                HatId = pJson["HatId"];
            if (pJson["ShirtColor"].IsNumber)
                ShirtColor = pJson["ShirtColor"];
            if (pJson["PantsColor"].IsNumber)
                PantsColor = pJson["PantsColor"];
            if (pJson["SkinColor"].IsNumber)
                SkinColor = pJson["SkinColor"];
        }
    }
}
