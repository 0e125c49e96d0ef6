/*
 * Twitter manager whose constructor always throws NotSupportedException, so creating one fails.
 * Its other members follow the Android manager's shape: IsAuthorized always returns false,
 * Authorize stores the callback without showing any dialog, and the two login handlers answer the
 * stored callback once and clear it, the failure handler also logging the reason.
 */
using System;

using UnityEngine;

namespace EVDAFEN
{
    public class iOSTwitterManager : TwitterManager
    {
        private System.Action<bool> _onAuthorizedCallback = null;

        public iOSTwitterManager()
        {
            throw new System.NotSupportedException("Not supported on this platform");
        }

        public override void Initialize(string pConsumerKey, string pConsumerSecret)
        {}

        private void OnTwitterLoginSucceeded()
        {
            if (_onAuthorizedCallback != null)
            {
                _onAuthorizedCallback(true);
                _onAuthorizedCallback = null;
            }
        }

        private void OnTwitterLoginFailed(string pReason)
        {
            Debug.LogError("Failed to log in to Twitter: " + pReason);
            if (_onAuthorizedCallback != null)
            {
                _onAuthorizedCallback(false);
                _onAuthorizedCallback = null;
            }
        }

        public override bool IsAuthorized { get { return false; } }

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
                // Since IsAuthorized is false this branch is always taken, and the stored callback
                // is only answered if one of the login handlers runs.
                _onAuthorizedCallback = pCallback;
            }
        }


        public override void PostStatusUpdate(string pText)
        {}

        public override bool IsNativeComposerSupported { get { return false; } }
        public override bool CanUseNativeComposer { get { return false; } }
        public override void ShowNativeComposer(string pText) {}
        public override void ShowNativeComposer(string pText, string pImagePath, string pLinkURL) {}
    }
}
