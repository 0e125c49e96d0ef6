namespace EVDAFEN
{
	/// <summary>
	/// The shop's view of the offer wall, kept by W3iAdapter.
	/// </summary>
	public class OfferWallManager
	{
		private static OfferWallManager _instance;

		public static OfferWallManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new OfferWallManager();
				}
				return _instance;
			}
		}

		public bool HasFeaturedOffer
		{
			get { return W3iAdapter.Instance.HasCachedFeaturedOffer; }
		}

		public void ShowFeaturedOffer()
		{
			W3iAdapter.Instance.ShowFeaturedOffer();
		}

		public void ShowOfferWall()
		{
			W3iAdapter.Instance.ShowOfferWall();
		}
	}
}
