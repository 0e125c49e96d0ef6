using System;

namespace EVDAFEN
{
    /// <summary>
    /// Logs the player in to Facebook with the permissions the scores need. A successful login marks
    /// the profile as connected before the callback runs; the first connect of a profile earns the
    /// live settings' connect reward.
    /// </summary>
    public static class FacebookAuthorizationFlow
    {
        public enum AuthorizationResponse
        {
            FullyAuthorized,
            Failed
        }

        private static readonly string[] Permissions = { "user_games_activity", "friends_games_activity", "publish_actions" };

        public static void Authorize(Action<AuthorizationResponse> pCallback)
        {
            Facebook.Login(Permissions, pOk =>
            {
                if (pOk)
                {
                    PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
                    if (!profile.IsConnectedToFacebook)
                    {
                        profile.IsConnectedToFacebook = true;
                        profile.GiveBonusCoins(LiveSettingsManager.Instance.FacebookConnectReward.Coins);
                        PlayerProfileRegistry.Instance.SaveProfiles();
                    }
                }
                pCallback(pOk ? AuthorizationResponse.FullyAuthorized : AuthorizationResponse.Failed);
            });
        }
    }
}
