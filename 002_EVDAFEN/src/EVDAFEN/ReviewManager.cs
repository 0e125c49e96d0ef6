using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Asks the player to rate the game in the platform's store.
	/// </summary>
	public abstract class ReviewManager
	{
		private static ReviewManager _instance;

		/// <summary>
		/// The manager of this platform: Amazon or Google on Android (by uFuga.edition), iOS on an
		/// iPhone, elsewhere the dummy one.
		/// </summary>
		public static ReviewManager Instance
		{
			get
			{
				if (_instance == null)
				{
					if (Application.platform == RuntimePlatform.Android)
						_instance = uFuga.edition == uFuga.Edition.ANDROID_AMAZON ? (ReviewManager)new AmazonReviewManager() : new AndroidReviewManager();
					else if (Application.platform == RuntimePlatform.IPhonePlayer)
						_instance = new iOSReviewManager();
					else
						_instance = new DummyReviewManager();
				}
				return _instance;
			}
		}

		public abstract void AskForReview(int pLaunchCount, int pHoursBetweenPrompts, string pTitle, string pMessage);

		public abstract void AskForReviewNow(string pTitle, string pMessage);

		public abstract void Reset();
	}
}
