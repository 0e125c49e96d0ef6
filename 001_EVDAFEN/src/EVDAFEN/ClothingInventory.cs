using System.Collections.Generic;
using EVDAFEN.JSON;

namespace EVDAFEN
{
    /// <summary>
    /// The hats and clothes the player owns, by id.
    /// </summary>
    public class ClothingInventory
    {
        private List<string> _hats = new List<string>();
        private List<string> _clothes = new List<string>();

        /// <summary>
        /// Giving a hat already owned changes nothing.
        /// </summary>
        public void GiveHat(string pHatId)
        {
            if (!HasHat(pHatId))
                _hats.Add(pHatId);
        }

        /// <summary>
        /// The branding's default hat is always owned.
        /// </summary>
        public bool HasHat(string pHatId)
        {
            return _hats.Contains(pHatId) || pHatId == BrandingManifest<IcyTowerBranding>.Instance.DefaultHatId;
        }

        public void GiveClothes(string pClothesId)
        {
            if (!HasClothes(pClothesId))
                _clothes.Add(pClothesId);
        }

        /// <summary>
        /// The default clothes are always owned.
        /// </summary>
        public bool HasClothes(string pClothesId)
        {
            return _clothes.Contains(pClothesId) || pClothesId == PlayerCustomizationSettings.DefaultSkinId;
        }

        public JValue Serialize()
        {
            var json = JValue.EmptyObject;
            json["hats"] = JValue.FromEnumerable(_hats);
            json["clothes"] = JValue.FromEnumerable(_clothes);
            return json;
        }

        public void Deserialize(JValue pJson)
        {
            _hats.Clear();
            _clothes.Clear();
            if (!pJson.IsObject)
                return;

            if (pJson["hats"].IsArray)
            {
                foreach (var hat in pJson["hats"].AsList)
                    GiveHat(hat);
            }
            if (pJson["clothes"].IsArray)
            {
                foreach (var clothes in pJson["clothes"].AsList)
                    GiveClothes(clothes);
            }
        }
    }
}
