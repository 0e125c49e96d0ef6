namespace EVDAFEN
{
	using System.Collections;
	using UnityEngine;
	
	/// <summary>
	/// Utilities for interacting with WWW/HTTP.
	/// </summary>
	public static class WWWUtility
	{		
		/// <summary>
		/// URL handler delegate.
		/// </summary>
		public delegate void URLHandler(bool pSuccess, WWW pWWW);
		
		/// <summary>
		/// Opens a URL with a GET request.
		/// </summary>
		/// <param name='pURL'>
		/// The url to open.
		/// </param>
		/// <param name='pCallback'>
		/// The callback to invoke when the WWW operation is complete.
		/// </param>
		public static void OpenURL(string pURL, URLHandler pCallback)
		{
			// Unity's WWW starts the request when constructed. The coroutine only waits for it to
			// finish.
			OpenURL(new WWW(pURL), pCallback);
		}
		
		/// <summary>
		/// Opens a URL with a POST request.
		/// </summary>
		/// <param name='pURL'>
		/// The url to open.
		/// </param>
		/// <param name='pForm'>
		/// The form to POST.
		/// </param>
		/// <param name='pCallback'>
		/// The callback to invoke when the WWW operation is complete.
		/// </param>
		public static void OpenURL(string pURL, WWWForm pForm, URLHandler pCallback)
		{
			OpenURL(new WWW(pURL, pForm), pCallback);
		}
		
		/// <summary>
		/// Opens a URL with an encapsulated WWW object.
		/// </summary>
		/// <param name='pWWW'>
		/// The WWW object to use when opening the url.
		/// </param>
		/// <param name='pCallback'>
		/// The callback to invoke when the WWW operation is complete.
		/// </param>
		private static void OpenURL(WWW pWWW, URLHandler pCallback)
		{
			// The coroutine runs on uFuga.Instance, so it stops if that behaviour's object is
			// destroyed or deactivated.
			uFuga.Instance.StartCoroutine(OpenURLCoroutine(pWWW, pCallback));
		}
		
		/// <summary>
		/// Actually opens the url.
		/// </summary>
		/// <param name='pWWW'>
		/// The WWW object to use when opening the url.
		/// </param>
		/// <param name='pCallback'>
		/// The callback to invoke when the WWW operation is complete.
		/// </param>
		private static System.Collections.IEnumerator OpenURLCoroutine(WWW pWWW, URLHandler pCallback)
		{
			// Wait for async data
			yield return pWWW;
			
			// Let the callback know about the process state.
			if (pCallback != null) {
				// Any non-empty error counts as failure. The callback gets the WWW either way, and
				// errors are logged only when a callback is given.
				if (!string.IsNullOrEmpty(pWWW.error)) {
					Debug.LogError(string.Format("Error opening URL ({0}): {1}", pWWW.url, pWWW.error));
					pCallback(false, pWWW);
				} else {
					pCallback(true, pWWW);
				}
			}
		}
	}
}
