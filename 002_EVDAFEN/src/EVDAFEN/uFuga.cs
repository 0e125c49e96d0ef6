/*
 * Acts as a static hub for the game's Unity side. It holds build-time constants, lazily creates
 * one persistent behaviour object, relays application pause and quit signals to subscribers, and
 * lazily builds a set of named persistent stores. Instance and Storage are created on first access
 * and cached in static fields. SignalApplicationQuit drops the cached behaviour, and the static
 * constructor hooks Engine.Resetting so the stores and both events are cleared on reset. The
 * Signal methods forward to whoever subscribed, and nothing in this class calls them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVDAFEN
{
	public static class uFuga
	{
		public enum BuildProfileId { WebPlayerGeneric, iOSGeneric, iOSRelease, AndroidGeneric, AndroidRelease }
		/// <summary>
		/// Being const, its value is compiled into each caller, so changing it means rebuilding
		/// every assembly that reads it; the same holds for the constants below.
		/// </summary>
		public const BuildProfileId ActiveProfile = BuildProfileId.iOSGeneric;
		
		
		public static class BuildVariables
		{
            public const string LeaderboardPrefix = "zombiejump.";
			public const string FlurryApiKey = "YOUR_FLURRY_API_KEY";
			public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";
            public const string W3iName = "Icy Tower 2 Zombie  Jump";
            public const string W3iAppId = "YOUR_W3I_APP_ID";
            public const string AdsAppId = "YOUR_ADS_APP_ID";
            public const string AdsAppSecret = "YOUR_ADS_APP_SECRET";
            /// <summary>Must be a string, ad-motion API requirements</summary>
            public const string AdsFrequency = "4";
            public const string FacebookLink = "http://www.facebook.com/examplegame/?ref=it2";
            public const string TwitterLink = "http://twitter.com/examplegame";
            public const string ServerSettingsURL = "http://game.example/zombiejump-android-callhome.php";
            public const string TwitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
            public const string TwitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
            public const string AppStorePublicKey = "YOUR_APP_STORE_PUBLIC_KEY";
			public const string TrackInstallURL = "";
			public const string ServerSettingsSecret = "YOUR_SERVER_SETTINGS_SECRET";
			public const string SKUPrefix = "zombiejump.";
            public const string FacebookShareImage = "http://game.example/zombie_icon_512.png";
            
            /// <summary>
            /// Compares the name case-sensitively with each constant's identifier and succeeds only
            /// when T is string, casting through object to satisfy the generic type.
            /// TryGetNamed&lt;int&gt;("AdsFrequency", out x) returns false with x = 0, because
            /// every constant here is a string. An unknown name fails the same way, and for T =
            /// string it leaves null.
            /// </summary>
            public static bool TryGetNamed<T>(string pName, out T pOut)
			{
                if (pName == "LeaderboardPrefix" && typeof(T) == typeof(string))
                    pOut = (T)(object)LeaderboardPrefix;
				else if (pName == "FlurryApiKey" && typeof(T) == typeof(string))
					pOut = (T)(object)FlurryApiKey;
				else if (pName == "FacebookAppId" && typeof(T) == typeof(string))
					pOut = (T)(object)FacebookAppId;
                else if (pName == "W3iName" && typeof(T) == typeof(string))
                    pOut = (T)(object)W3iName;
                else if (pName == "W3iAppId" && typeof(T) == typeof(string))
                    pOut = (T)(object)W3iAppId;
                else if (pName == "AdsAppId" && typeof(T) == typeof(string))
                    pOut = (T)(object)AdsAppId;
                else if (pName == "AdsAppSecret" && typeof(T) == typeof(string))
                    pOut = (T)(object)AdsAppSecret;
                else if (pName == "AdsFrequency" && typeof(T) == typeof(string))
                    pOut = (T)(object)AdsFrequency;
                else if (pName == "FacebookLink" && typeof(T) == typeof(string))
                    pOut = (T)(object)FacebookLink;
				else if (pName == "TwitterLink" && typeof(T) == typeof(string))
					pOut = (T)(object)TwitterLink;
				else if (pName == "ServerSettingsURL" && typeof(T) == typeof(string))
					pOut = (T)(object)ServerSettingsURL;
                else if (pName == "TwitterConsumerKey" && typeof(T) == typeof(string))
                    pOut = (T)(object)TwitterConsumerKey;
                else if (pName == "TwitterConsumerSecret" && typeof(T) == typeof(string))
                    pOut = (T)(object)TwitterConsumerSecret;
                else if (pName == "AppStorePublicKey" && typeof(T) == typeof(string))
                    pOut = (T)(object)AppStorePublicKey;
                else if (pName == "TrackInstallURL" && typeof(T) == typeof(string))
					pOut = (T)(object)TrackInstallURL;
				else if (pName == "ServerSettingsSecret" && typeof(T) == typeof(string))
					pOut = (T)(object)ServerSettingsSecret;
				else if (pName == "SKUPrefix" && typeof(T) == typeof(string))
					pOut = (T)(object)SKUPrefix;
                else if (pName == "FacebookShareImage" && typeof(T) == typeof(string))
                    pOut = (T)(object)FacebookShareImage;
				else
				{
					pOut = default(T);
					return false;
				}
					
				return true;
			}
		}
		
		public const string BundleId = "com.belvotor.android.icytower2.zombiejump";
		public const string AppStoreURL = "https://itunes.apple.com/app/id507514088?mt=8";
		

		private static uFugaBehavior _instance;
		
		public enum Edition {WINDOWS, MAC, WEB, FLASH, IOS_GENERIC, IOS_CHILLINGO, ANDROID_GOOGLE, ANDROID_AMAZON}
		public static Edition edition = Edition.WINDOWS;
		
		const string VersionString = "0.2";
		
		/// <summary>
		/// Built on the first read of Storage and set back to null by the reset hook, so the next
		/// read builds new stores.
		/// </summary>
		private static StorageCollection _storage;
		
		/// <summary>
		/// Runs once, just before the first use of a non-constant static member; reading only a
		/// const such as BundleId does not trigger it, so the reset hook is installed once other
		/// members are touched.
		/// </summary>
		static uFuga()
		{
			// A fresh run of the program reads its stores again, and no one from the last run listens.
			Engine.Resetting += () => { _storage = null; onApplicationPause = null; onApplicationQuit = null; };
		}
		

		public static event System.Action<bool> onApplicationPause;
		public static event System.Action onApplicationQuit;

		/// <summary>
		/// The null check is needed because invoking an event with no subscribers would throw
		/// NullReferenceException; subscribers run in the order they were added.
		/// </summary>
		public static void SignalApplicationPause(bool pPaused) 
		{
			if (onApplicationPause != null)
				onApplicationPause(pPaused);
		}
		
		public static void SignalApplicationQuit()
		{
			if (onApplicationQuit != null)
				onApplicationQuit();
			
			// Cleared after the listeners run so they can still reach Instance; the next Instance
			// access builds a new GameObject.
			_instance = null;
		}
				
		public static uFugaBehavior Instance
		{
			get
			{
				// ReferenceEquals tests for a true null reference and bypasses Unity's overloaded
				// ==, so a component Unity has destroyed but that is still referenced here is
				// returned rather than recreated. DontDestroyOnLoad below keeps the object across
				// scene loads.
				if (object.ReferenceEquals(_instance, null))
				{
					var go = new GameObject("uFuga");
					UnityEngine.Object.DontDestroyOnLoad(go);
					_instance = go.AddComponent<uFugaBehavior>();

					Debug.Log("uFuga " + VersionString + " initialized");
				}
				
				return _instance;
			}
		}
		
		public static StorageCollection Storage { get { if (_storage == null) _storage = new StorageCollection(); return _storage; } }

		
		 
		/// <summary>
		/// Each field builds its own PersistentStorage under a distinct name when the collection is
		/// created. The platform and temporary stores pass false as a second argument, and the
		/// others use the constructor's default.
		/// </summary>
		public class StorageCollection
		{
			public PersistentStorage 
				platform = new PersistentStorage("uFugaPlatform", false),
				settings = new PersistentStorage("uFugaSettings"),
				statistics = new PersistentStorage("uFugaStatistics"),
				achievements = new PersistentStorage("uFugaAchievements"),
				leaderboards = new PersistentStorage("uFugaLeaderboards"),
				persistent = new PersistentStorage("uFugaPersistent"),
				temporary = new PersistentStorage("uFugaTemporary", false),
				purchases = new PersistentStorage("uFugaPurchases"),
				ads = new PersistentStorage("uFugaAds");
				
			/// <summary>
			/// Builds a new dictionary on each call, mapping each lower-case field name to the same
			/// store instance the field holds, nine entries in all.
			/// </summary>
			public Dictionary<string, PersistentStorage> GetAll()
			{
				Dictionary<string, PersistentStorage> result = new Dictionary<string, PersistentStorage>();
				result.Add("platform", platform);
				result.Add("settings", settings);
				result.Add("statistics", statistics);
				result.Add("achievements", achievements);
				result.Add("leaderboards", leaderboards);
				result.Add("persistent", persistent);
				result.Add("temporary", temporary);
				result.Add("purchases", purchases);
				result.Add("ads", ads);
				
				return result;
			}
		}
												
	}
}
