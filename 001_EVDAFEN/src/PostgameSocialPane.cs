/*
 * Each time the owning menu state is entered, chooses between a Facebook leaderboard and a connect
 * prompt. When the profile is connected, or when running in the editor, it shows loading and
 * requests a score refresh. When the refresh event arrives, it submits the all-time highest floor
 * and shows the leaderboard. Otherwise it shows the connect pane, with a coin reward line if the
 * live settings give one.
 */
using EVDAFEN;
using UnityEngine;

public class PostgameSocialPane : MonoBehaviour
{
    public MenuState MenuState;
    public LeaderboardTray LeaderboardTray;
    public GameObject PlzConnectPane;
    public GameObject PlzConnectRewardsContainer;
    public GameObject PlzConnectButton;
    public tk2dTextMesh PlzConnectCoinRewardText;

    private void Awake()
    {
        // EnteringState fires before the state activates itself, so the pane is set up before it
        // appears.
        MenuState.EnteringState += OnEnteringState;
    }

    private void OnEnteringState()
    {
        Refresh();
    }

    private void Refresh()
    {
        bool facebookAvailable = PlayerProfileRegistry.Instance.ActiveProfile.IsConnectedToFacebook || Application.isEditor;
        if (!facebookAvailable)
        {
            int rewardCoins = LiveSettingsManager.Instance.FacebookConnectReward.Coins;
            if (rewardCoins > 0)
            {
                // "#,0" adds group separators and no decimals, e.g. 1500 becomes "1,500" in an
                // English culture.
                PlzConnectCoinRewardText.text = LiveSettingsManager.Instance.FacebookConnectReward.Coins.ToString("#,0");
                PlzConnectCoinRewardText.Commit();

                PlzConnectRewardsContainer.SetActive(true);
            }
            else
            {
                PlzConnectRewardsContainer.SetActive(false);
                // With no reward line the button is centred horizontally, keeping its y and z.
                PlzConnectButton.transform.localPosition = new Vector3(0, PlzConnectButton.transform.localPosition.y, PlzConnectButton.transform.localPosition.z);
            }
        }
        else
        {
            LeaderboardTray.ShowLoading();
            FacebookScoresManager.Instance.ScoresRefreshed += OnScoresRefreshed;
            FacebookScoresManager.Instance.RefreshScores();
        }

        LeaderboardTray.gameObject.SetActive(facebookAvailable);
        PlzConnectPane.SetActive(!facebookAvailable);
    }

    /// <summary>
    /// Only a full authorization refreshes; any other response leaves the connect pane up.
    /// </summary>
    private void OnFacebookButton()
    {
        FacebookAuthorizationFlow.Authorize(response =>
        {
            if (response == FacebookAuthorizationFlow.AuthorizationResponse.FullyAuthorized)
            {
                Refresh();
            }
        });
    }

    private void OnScoresRefreshed()
    {
        // Unsubscribes first, so each refresh submits the high score and shows the leaderboard
        // only once.
        FacebookScoresManager.Instance.ScoresRefreshed -= OnScoresRefreshed;

        FacebookScoresManager.Instance.SubmitScore(PlayerProfileRegistry.Instance.ActiveProfile.AlltimeHighestFloor);
        LeaderboardTray.ShowLeaderboard();
    }
}
