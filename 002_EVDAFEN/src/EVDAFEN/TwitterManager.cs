using System;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Signs in to Twitter and posts status updates.
	/// </summary>
	public abstract class TwitterManager
	{
		private static TwitterManager _instance;

		/// <summary>
		/// The manager of this platform, set up with the consumer key and secret of the build: the
		/// Android one on Android, elsewhere the dummy one (the iOS manager is not supported).
		/// </summary>
		public static TwitterManager Instance
		{
			get
			{
				if (_instance == null)
				{
					if (Application.platform == RuntimePlatform.Android)
						_instance = new AndroidTwitterManager();
					else
						_instance = new DummyTwitterManager();
					_instance.Initialize(uFuga.BuildVariables.TwitterConsumerKey, uFuga.BuildVariables.TwitterConsumerSecret);
				}
				return _instance;
			}
		}

		public abstract void Initialize(string pConsumerKey, string pConsumerSecret);

		/// <summary>
		/// Signs in; the callback answers whether it worked.
		/// </summary>
		public abstract void Authorize(Action<bool> pCallback);

		public abstract bool IsAuthorized { get; }

		public abstract void PostStatusUpdate(string pText);

		public abstract bool IsNativeComposerSupported { get; }

		public abstract bool CanUseNativeComposer { get; }

		public abstract void ShowNativeComposer(string pText);

		public abstract void ShowNativeComposer(string pText, string pImagePath, string pLinkURL);
	}
}
