using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Retrieves a tower skin manifest.
	/// </summary>
	/// <remarks>
	/// This returns an IEnumerator that is compatible with Unity coroutines.
	/// Typical usage would look like:
	/// <code>
	/// TowerSkinBundleLoader loader = new TowerSkinBundleLoader( "tutorial" );
	/// yield return StartCoroutine( loader.WaitForReady() );
	/// if ( loader.HasError ) {
	///     Debug.LogError("Couldn't load skin: " + loader.ErrorMessage);
	/// }
	/// TowerSkinManifest manifest = loader.Manifest;
	/// </code>
	/// </remarks>
	public class TowerSkinBundleLoader
	{
		/// <summary>
		/// Constructs a new loader for retrieving a skin by its ID.
		/// </summary>
		/// <param name="pSkinId">The skin id to retrieve.</param>
		public TowerSkinBundleLoader(string pSkinId)
		{
			// The static cache shares one WWW per skin id, so every loader for the same id waits
			// on a single download.
			if (!_requestCache.TryGetValue( pSkinId, out _request )) {
				// For id "stone" this requests "stone.assetbundle" under AssetBundleBaseURL.
				string url = AssetBundleBaseURL + pSkinId + ".assetbundle";
				_request = new WWW( url );
				_requestCache.Add( pSkinId, _request );
			}
		}

		private static Dictionary<string, WWW> _requestCache = new Dictionary<string, WWW>();

		/// <summary>
		/// Can be invoked from a coroutine to wait for completion of the operation.
		/// </summary>
		/// <returns>An IEnumerator instance compatible with Unity coroutines.</returns>
		public IEnumerator WaitForReady()
		{
			// Wait for the download first; _manifestRequest stays null until IsReady sees the
			// finished download.
			if (!IsReady && !HasError) {
				yield return _request;
			}

			// This re-check of IsReady starts the manifest load before it is yielded on.
			if (!IsReady && !HasError) {
				yield return _manifestRequest;
			}
		}

		/// <summary>
		/// Returns true if the manifest is ready.
		/// </summary>
		public bool IsReady
		{
			get {
				if (_request == null || !_request.isDone) {
					return false;
				}
				if (HasError) {
					return false;
				}
				// The manifest load starts lazily, and only once, on the first IsReady query after
				// the download is done.
				if (_manifestRequest == null) {
					_manifestRequest = _request.assetBundle.LoadAsync( "TowerSkinManifest", typeof(TowerSkinManifest) );
				}
				return _manifestRequest.isDone;
			}
		}

		/// <summary>
		/// Returns true if there were errors during loading of the manifest.
		/// </summary>
		public bool HasError
		{
			get {
				if (_request == null) {
					return false;
				}
				if (_request.isDone && !string.IsNullOrEmpty( _request.error )) {
					return true;
				}
				// Once a manifest load exists, a null asset is reported as an error.
				if (_manifestRequest != null && _manifestRequest.asset == null) {
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// An error message indicating what went wrong.
		/// </summary>
		public string ErrorMessage
		{
			get {
				if (_manifestRequest != null && _manifestRequest.asset == null) {
					return "Couldn't locate asset in asset bundle";
				}

				if (_request.isDone) {
					return _request.error;
				}

				return null;
			}
		}

		/// <summary>
		/// Returns the manifest instance if it was properly loaded.
		/// Will throw an exception if IsReady is false. If HasError is true, this will
		/// probably return null.
		/// </summary>
		public TowerSkinManifest Manifest
		{
			get {
				if (!IsReady) {
					throw new System.InvalidOperationException( "Not ready" );
				}
				return (TowerSkinManifest)_manifestRequest.asset;
			}
		}

		/// <summary>
		/// Returns the base URL for locating asset bundles.
		/// </summary>
		public static string AssetBundleBaseURL
		{
			get {
				if (Application.isEditor) {
					// Application.dataPath is the Assets folder in the editor, so bundles sit
					// beside it.
					return "file://" + Application.dataPath + "/../AssetBundles-Generic/";
				}
				switch (Application.platform) {
					case RuntimePlatform.IPhonePlayer:
						return "file://" + Application.dataPath + "/../AssetBundles-iOS/";
					case RuntimePlatform.WindowsPlayer:
					case RuntimePlatform.OSXPlayer:
					case RuntimePlatform.LinuxPlayer:
						// Desktop players look inside the data folder, not beside it.
						return "file://" + Application.dataPath + "/AssetBundles-Generic/";
					default:
						// Any other platform has no bundle location and throws.
						throw new System.NotImplementedException( "Can't locate asset bundle path on platform " + Application.platform );
				}
			}
		}

		private WWW _request;
		private AssetBundleRequest _manifestRequest;
	}
}
