namespace EVDAFEN
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// A platform-independant interface with the W3i API.
	/// </summary>
	public class W3iAdapter
	{
		/// <summary>
		/// Gets a value indicating wheterh or not a featured offer has been cached.
		/// </summary>
		/// <value>
		/// A cached featured offer.
		/// </value>
		public bool HasCachedFeaturedOffer { get; private set; }
		
		/// <summary>
		/// Gets a value indicating whether or not there is a prepared interstitial.
		/// </summary>
		/// <value>
		/// A cached interstitial.
		/// </value>
		public bool HasCachedInterstitial { get; private set; }
		
		/// <summary>
		/// Gets a value indicating whether or not this instance is initialized.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
		/// </value>
		public bool IsInitialized
		{
			get
			{
				return _initialized;
			}
		}
		
		/// <summary>
		/// Occurs when the game has redeemed currency.
		/// </summary>
		public static event Action<List<KeyValuePair<string, int>>> RedeemedCurrency;
		
		/// <summary>
		/// A value indicating whether the wrapper is initializing.
		/// </summary>
		private bool _initializing;

		/// <summary>
		/// A value indicating whether the wrapper is initialized.
		/// </summary>
		private bool _initialized;

		/// <summary>
		/// The name of the app.
		/// </summary>
		private string _appName;
		
		/// <summary>
		/// The id of the app.
		/// </summary>
		private string _appId;
		
		/// <summary>
		/// The callback to use when the interstitial is closed.
		/// </summary>
		private Action _closeCallback;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EVDAFEN.W3iAdapter"/> class.
		/// </summary>
		private W3iAdapter()
		{
			// Created only through Instance, so initialization starts on the first access.
			Initialize();
		}

		/// <summary>
		/// Show the W3i offer wall.
		/// </summary>
		public void ShowOfferWall()
		{
			if (!_initialized) {
				Debug.LogWarning("Can't show offer wall - not initialized");
				return;
			}
			
			W3iCore_Android.showOfferWall();
		}
		
		/// <summary>
		/// Cache an interstitial to display later.
		/// </summary>
		public void CacheInterstitial()
		{
			if (!_initialized) {
				Debug.Log("Can't cache interstitial - not initialized");
				return;
			}
			
			if (HasCachedInterstitial) {
				Debug.Log("No need to cache an interstitial, we already have one");
				return;
			}
			
			Debug.Log("Caching an interstitial...");
			// Nothing is cached here. HasCachedInterstitial changes only in OnAdContentExists.
			Debug.LogWarning("Caching interstitials not supported on this platform");
		}

		/// <summary>
		/// Show an interstitial ad with an optional callback.
		/// </summary>
		/// <param name='pOnClosed'>
		/// The callback to invoke when the interstitial is closed.
		/// </param>
		public void ShowInterstitial(Action pOnClosed)
		{
			// Only one close callback is held, and a later call replaces an unfired one. This call
			// does not check _initialized.
			_closeCallback = pOnClosed;

            Debug.Log("W3i trying to show non-cached interstitial");
            W3iCore_Android.showInterstitial();
		}

		/// <summary>
		/// Show a featured offer in a pop-up window.
		/// </summary>
		public void ShowFeaturedOffer()
		{
			// The iOS runtime doesn't like this on the simulator. This will never be on the simulator anyway as PW card view doesn't support it.
			if (Application.isEditor) {
				Debug.Log("Not showing featured offer: Is in editor");
				return;
			}
			
			if (!_initialized) {
				Debug.LogWarning("Can't show featured offer: Not initialized");
				return;
			}
			
			// Check that we can get to the internet.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Debug.LogWarning("Can't show featured offer: No internet connection");
				return;
			}
			
			// This is our own code and will prevent the platform specific handlers from doing things if we don't have
			// a cached offer.
			if (HasCachedFeaturedOffer) {
				// The flag is cleared before showing, then a new offer is requested.
				// OnFeaturedOfferAvailable sets the flag again when that load reports.
				HasCachedFeaturedOffer = false;
				W3iCore_Android.showCachedFeaturedOffer();
				W3iCore_Android.getFeaturedOffer();
			} else {
				Debug.LogWarning("No cached offer");
			}
		}
		
		/// <summary>
		/// Post to W3i that an action has been taken. If there is an offer associated with the action, it will appear
		/// after the next startup.
		/// </summary>
		/// <param name='pActionId'>
		/// The id of the action taken.
		/// </param>
		public void PostAction(int pActionId)
		{
			// Same deal as ShowFeaturedOffer().
			if (Application.isEditor) {
				return;
			}
			
			if (!_initialized) {
				Debug.LogWarning("Can't post that an action was taken: Not initialized");
				return;
			}
			
			W3iCore_Android.actionTaken(pActionId);
		}
		
		/// <summary>
		/// Initializes the W3i connection.
		/// </summary>
		private void Initialize()
		{
			// Repeat calls are ignored once a start is under way or done.
			if (_initialized || _initializing) {
				return;
			}
			
			uFuga.BuildVariables.TryGetNamed("W3iName", out _appName);
			uFuga.BuildVariables.TryGetNamed("W3iAppId", out _appId);
			
			// Without both build variables nothing starts, and every public call reports not
			// initialized.
			if (string.IsNullOrEmpty(_appId) || string.IsNullOrEmpty(_appName)) {
				Debug.LogError("Please set the W3iName and W3iAppId build variables");
				return;
			}
				
			_initializing = true;
			
			// Only Android goes on. Elsewhere _initializing stays true and _initialized never
			// becomes true. The handler object is kept across scene loads so callbacks keep
			// arriving.
			if (Application.platform == RuntimePlatform.Android) {
				// Create the object that will listen for W3i callbacks
				UnityEngine.Object.DontDestroyOnLoad(new GameObject("W3iHandler_Android").AddComponent<W3iHandler_Android>().gameObject);
				W3iHandler_Android.e_didTransferBalance += OnRedeemedGameBalances;
				W3iHandler_Android.e_didDismissInterstitial += OnInterstitialDismissed;
				uFuga.onApplicationPause += OnPause;
				
				Debug.Log("Initializing W3i");
				// int.Parse throws FormatException if W3iAppId is not an integer.
				W3iCore_Android.initialization(int.Parse(_appId), _appName, "com.example.android.icytower2.zombiejump", "", false);
				// The first offer request is made 0.1 s later, and the load handler is attached
				// just before it, so FinishAndroidInitialization receives that result.
				uFuga.Instance.Delay(0.1f, () => {
					W3iHandler_Android.e_didFeaturedOfferLoad += FinishAndroidInitialization;
					W3iCore_Android.getFeaturedOffer();
				});
			}
		}
		
		/// <summary>
		/// Finishes the Android initialization.
		/// </summary>
		/// <param name='pFeaturedOfferLoaded'>
		/// Whether or not the featured offer is loaded.
		/// </param>
		private void FinishAndroidInitialization(bool pFeaturedOfferLoaded)
		{
			// The completing handler fires once; later offer loads go to OnFeaturedOfferAvailable.
			W3iHandler_Android.e_didFeaturedOfferLoad -= FinishAndroidInitialization;
			W3iHandler_Android.e_didFeaturedOfferLoad += OnFeaturedOfferAvailable;
			HasCachedFeaturedOffer = pFeaturedOfferLoaded;
			Debug.Log("W3i Initialized OK");
			_initialized = true;
			
			// Invoke the redeem currency function if there's an unhandled delegate.
			if (RedeemedCurrency != null) {
				// Currency is redeemed at start only if someone has subscribed to receive it.
				W3iCore_Android.redeemCurrency();
			}
		}
		
		/// <summary>
		/// Called when some number of game currency was redeemed through W3i.
		/// </summary>
		/// <param name='pBalances'>
		/// The balances to redeem.
		/// </param>
		private void OnRedeemedGameBalances(List<Balance_Android> pBalances)
		{
			var redeemed = new List<KeyValuePair<string, int>>();
			foreach (var balance in pBalances) {
				int amount;
				// Balances whose amount is not an integer are dropped from the list.
				if (int.TryParse(balance.amount, out amount)) {
					redeemed.Add(new KeyValuePair<string, int>(balance.currencyId, amount));
				}
			}
			
			if (RedeemedCurrency != null) {
				RedeemedCurrency(redeemed);
			}
		}
		
		/// <summary>
		/// Called when W3i content is available to be shown.
		/// </summary>
		/// <param name='pExists'>
		/// Whether or not the W3i content exists.
		/// </param>
		private void OnAdContentExists(bool pExists)
		{
			Debug.Log("W3i ad content exists: " + pExists);
			HasCachedInterstitial = pExists;
		}

		/// <summary>
		/// Called when a W3i ad is dismissed.
		/// </summary>
		/// <param name='pOk'>
		/// Whether or not the content is OK.
		/// </param>
		private void OnInterstitialDismissed(bool pOk)
		{
            Debug.Log("W3i ad was dismissed");
			// We don't care if the ad request was okay; just call the handler.
			var cb = _closeCallback;
			if (cb != null) {
				// Cleared before invoking, so each callback runs at most once and a callback
				// stored by cb itself is not wiped.
				_closeCallback = null;
				cb();
			}
		}
		
		/// <summary>
		/// Called when a W3i featured offer becomes available.
		/// </summary>
		/// <param name='pOk'>
		/// Whether or not the featured offer is okay.
		/// </param>
		private void OnFeaturedOfferAvailable(bool pOk)
		{
			HasCachedFeaturedOffer = pOk;
			Debug.Log(string.Format("Loaded featured offer: " + HasCachedFeaturedOffer));
		}
        
		/// <summary>
		/// Reacts to a pause or resume.
		/// </summary>
		/// <param name='pPaused'>
		/// Whether or not the application is paused.
		/// </param>
		private void OnPause(bool pPaused)
		{
			// Only propagate an event when they're actually reclaiming currency.
			if (!pPaused && _initialized && RedeemedCurrency != null) {
				// Only on resume, after initialization, and with a subscriber.
				W3iCore_Android.redeemCurrency();
			}
		}
		
		/// <summary>
		/// Gets the wrapper instance.
		/// </summary>
		/// <value>
		/// Singleton instance
		/// </value>
		public static W3iAdapter Instance
		{
			get
			{
				// No locking. The first access should come from Unity's main thread, since
				// construction creates a GameObject.
				if (_instance == null) {
					_instance = new W3iAdapter();
				}
				
				return _instance;
			}
		}
		
		private static W3iAdapter _instance;
	}
}
