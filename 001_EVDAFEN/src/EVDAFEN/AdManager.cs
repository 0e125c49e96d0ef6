using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Ad placements by name over the ad service: PrepareAd fetches, ShowAd displays, RemoveAd takes it away.
	/// </summary>
	public class AdManager
	{
		public enum AdType
		{
			Banner,
			Fullscreen
		}

		private static AdManager _instance;

		public static AdManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AdManager();
				}
				return _instance;
			}
		}

		public void PrepareAd(string pPlacement, AdType pType)
		{
			FlurryAds.fetchAdForSpace(pPlacement);
		}

		/// <summary>
		/// pDepth is where the ad sits among the interface layers.
		/// </summary>
		public void ShowAd(string pPlacement, AdType pType, int pDepth)
		{
			if (!FlurryAds.displayAdForSpace(pPlacement))
			{
				Debug.Log("No " + pType + " ad shown for " + pPlacement);
			}
		}

		public void RemoveAd(string pPlacement)
		{
			FlurryAds.removeAdFromSpace(pPlacement);
		}
	}
}
