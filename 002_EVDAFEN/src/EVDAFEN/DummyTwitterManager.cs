/*
 * Twitter manager that is never authorized and posts nothing. Authorize answers a non-null
 * callback with false before it returns, so a caller waiting for a result is not left pending;
 * Initialize, PostStatusUpdate and both composer methods do nothing, and the composer is reported
 * unsupported.
 */
using System;
using UnityEngine;

namespace EVDAFEN
{
    public class DummyTwitterManager : TwitterManager
    {
        public DummyTwitterManager()
        { }

        public override void Authorize(System.Action<bool> pCallback)
        {
            if (pCallback != null)
            {
                pCallback(false);
            }
        }

        public override bool IsAuthorized { get { return false; } }

        public override void Initialize(string pConsumerKey, string pConsumerSecret)
        {}

        public override void PostStatusUpdate(string pText)
        {}

        public override bool IsNativeComposerSupported { get { return false; } }
        public override bool CanUseNativeComposer { get { return false; } }
        public override void ShowNativeComposer(string pText) {}
        public override void ShowNativeComposer(string pText, string pImagePath, string pLinkURL) {}
    }
}
