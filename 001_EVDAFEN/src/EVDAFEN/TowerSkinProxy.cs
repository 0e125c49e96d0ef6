using UnityEngine;
using System.Collections;

namespace EVDAFEN
{
	/// <summary>
	/// Allows async loading of tower skins.
	/// </summary>
	/// <remarks>
	/// <para>Typical usage would be:</para>
	/// <code>
	/// TowerSkinProxy proxy = new TowerSkinProxy( "stone" );
	/// proxy.WaitForReady(
	///     (TowerSkinProxy pProxy) => {
	///         if (pProxy.HasError) {
	///             Debug.LogError( pProxy.ErrorMessage);
	///         }
	///         TowerSkinManifest manifest = proxy.Manifest;
	///     }
	/// );
	/// </code>
	/// </remarks>
	public class TowerSkinProxy
	{
		private TowerSkinBundleLoader _loader;

		/// <summary>
		/// Constructs a new instance to retrieve a skin by a given id.
		/// </summary>
		/// <param name="pSkinId">The skin id to retrieve.</param>
		public TowerSkinProxy(string pSkinId)
		{
			_loader = new TowerSkinBundleLoader( pSkinId );
		}

		/// <summary>
		/// Allows you to register a handler for when the skin becomes
		/// available.
		/// </summary>
		/// <param name="pOnReady">An action to take once the skin is resolved.</param>
		public void WaitForReady(System.Action<TowerSkinProxy> pOnReady)
		{
			if (pOnReady == null) {
				throw new System.ArgumentNullException( "pOnReady" );
			}
			// If already loaded, the handler runs synchronously, before this method returns.
			if (IsReady) {
				pOnReady( this );
				return;
			}

			// This class is not a MonoBehaviour, so the coroutine runs on the uFuga instance.
			uFuga.Instance.StartCoroutine( WaitForReady_Coroutine( pOnReady ) );
		}

		private IEnumerator WaitForReady_Coroutine(System.Action<TowerSkinProxy> pOnReady)
		{
			// Suspends until the loader has both downloaded the bundle and loaded the manifest.
			yield return uFuga.Instance.StartCoroutine( _loader.WaitForReady() );
			if (_loader.HasError) {
				Debug.LogError( "Could not load tower skin: " + _loader.ErrorMessage );
				// On error pOnReady is never called; the failure is only logged.
				yield break;
			}

			pOnReady( this );
		}

		/// <summary>
		/// Accessor method for retrieving the skin manifest.
		/// </summary>
		/// <remarks>
		/// Throws InvalidOperationException if <c>IsReady</c> is false. If
		/// <c>HasError</c> is true, this will most likely return null.
		/// </remarks>
		public TowerSkinManifest Manifest
		{
			get {
				if (!IsReady) {
					throw new System.InvalidOperationException( "Not ready" );
				}
				return _loader.Manifest;
			}
		}

		/// <summary>
		/// Returns true if this instance is initialized.
		/// </summary>
		/// <remarks>
		/// You can wait for readiness by calling <c>WaitForReady</c>.
		/// </remarks>
		public bool IsReady
		{
			get {
				return _loader.IsReady;
			}
		}

		/// <summary>
		/// Returns true if there were errors retrieving the skin.
		/// </summary>
		public bool HasError
		{
			get {
				// A null manifest also counts as an error. When the loader reports no error but is
				// not ready, Manifest throws InvalidOperationException.
				return _loader.HasError || _loader.Manifest == null;
			}
		}

		/// <summary>
		/// Returns an error message indicating what went wrong.
		/// </summary>
		public string ErrorMessage
		{
			get {
				return _loader.ErrorMessage;
			}
		}
	}
}
