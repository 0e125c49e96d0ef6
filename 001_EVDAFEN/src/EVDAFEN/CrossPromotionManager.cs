using System.Collections.Generic;
using EVDAFEN.JSON;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// The "more games" promos the live settings deliver: a list of objects with id, url, text and
	/// param (the button colour). Images are not delivered, so a promo shows no icon.
	/// </summary>
	public class CrossPromotionManager
	{
		public class Promo
		{
			public string Id;
			public string LinkURL;
			public Texture Image;
			public string Text;
			public string Param;
		}

		private static CrossPromotionManager _instance;

		public static CrossPromotionManager Instance
		{
			get
			{
				if (_instance == null) {
					_instance = new CrossPromotionManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// A promo picked at random from the latest settings, or null when there is none.
		/// </summary>
		public Promo GetRandomPromo()
		{
			JValue promos = LiveSettingsManager.Instance.Promos;
			if (promos.AsList.Count == 0) {
				return null;
			}
			JValue promo = RandomExtensions.Choose(promos.AsList);
			return new Promo {
				Id = promo["id"],
				LinkURL = promo["url"],
				Text = promo["text"],
				Param = promo["param"]
			};
		}
	}
}
