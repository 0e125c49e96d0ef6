/*
 * Implements TwitterManager through the TwitterAndroid plugin. Initialize subscribes to the
 * plugin's login events and initializes it only when both keys are non-empty. Authorize either
 * reports success at once or stores its callback and opens the login dialog, and the login
 * handlers answer that stored callback once and then clear it. Native composer features are
 * reported unsupported and do nothing.
 */
using System;
using UnityEngine;

namespace EVDAFEN
{
    public class AndroidTwitterManager : TwitterManager
    {
        /// <summary>
        /// Holds the callback of the pending Authorize call; a second Authorize before the login
        /// result replaces it, and the first caller is then never answered.
        /// </summary>
        private System.Action<bool> _onAuthorizedCallback = null;

        public AndroidTwitterManager()
        {
        }

        public override void Initialize(string pConsumerKey, string pConsumerSecret)
        {
            if (!string.IsNullOrEmpty(pConsumerKey) &&
                !string.IsNullOrEmpty(pConsumerSecret))
            {
                TwitterAndroidManager.loginDidFailEvent += OnTwitterLoginFailed;
                TwitterAndroidManager.loginDidSucceedEvent += OnTwitterLoginSucceeded;
                TwitterAndroid.init(pConsumerKey, pConsumerSecret);
            }
            else
            {
                // With empty keys this only answers a callback already waiting from Authorize;
                // with none pending it does nothing.
                OnTwitterLoginFailed("Invalid API key");
            }
        }

        private void OnTwitterLoginSucceeded(string pTwitterHandle)
        {
            if (_onAuthorizedCallback != null)
            {
                _onAuthorizedCallback(true);
                _onAuthorizedCallback = null;
            }
        }

        private void OnTwitterLoginFailed(string pReason)
        {
            if (_onAuthorizedCallback != null)
            {
                _onAuthorizedCallback(false);
                _onAuthorizedCallback = null;
            }
        }

        public override bool IsAuthorized { get { return TwitterAndroid.isLoggedIn(); } }

        public override void Authorize(Action<bool> pCallback)
        {
            if (IsAuthorized)
            {
                if (pCallback != null)
                {
                    pCallback(true);
                }
            }
            else
            {
                _onAuthorizedCallback = pCallback;
                TwitterAndroid.showLoginDialog();
            }
        }

        public override void PostStatusUpdate(string pText)
        {
            TwitterAndroid.postUpdate(pText);
        }

        public override bool IsNativeComposerSupported { get { return false; } }
        public override bool CanUseNativeComposer { get { return false; } }
        public override void ShowNativeComposer(string pText) {}
        public override void ShowNativeComposer(string pText, string pImagePath, string pLinkURL) {}
    }
}
