using System.Collections.Generic;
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

		private readonly HashSet<string> _preparedAds = new HashSet<string>();

		public void PrepareAd(string pPlacement, AdType pType)
		{
			_preparedAds.Add(pPlacement);
			FlurryAds.fetchAdForSpace(pPlacement);
		}

		/// <summary>
		/// pDepth is where the ad sits among the interface layers. An ad not prepared is prepared first.
		/// </summary>
		public void ShowAd(string pPlacement, AdType pType, int pDepth)
		{
			if (!_preparedAds.Contains(pPlacement))
			{
				PrepareAd(pPlacement, pType);
			}
			if (!FlurryAds.displayAdForSpace(pPlacement))
			{
				Debug.Log("No " + pType + " ad shown for " + pPlacement);
			}
		}

		public void RemoveAd(string pPlacement)
		{
			_preparedAds.Remove(pPlacement);
			FlurryAds.removeAdFromSpace(pPlacement);
		}
	}
}
