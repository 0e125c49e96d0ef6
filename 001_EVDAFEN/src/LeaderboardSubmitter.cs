/*
 * Submits the active profile's floor and coin results to three named leaderboards, which are
 * created once and shared through static fields by every submitter instance.
 */
using EVDAFEN;

/// <summary>
/// Allows submission of results to the internet stunt leaderboards manager.
/// </summary>
public class LeaderboardSubmitter
{
	private static Leaderboard _topFloorLeaderboard;
	private static Leaderboard _topCoinsLeaderboard;
	private static Leaderboard _alltimeCoinsLeaderboard;

    public LeaderboardSubmitter()
    {
		// All three boards are created together on the first construction, so checking a single
		// field is enough to cover the others.
		if (_topFloorLeaderboard == null)
		{
			_topFloorLeaderboard = LeaderboardManager.Instance.CreateLeaderboard("topfloor");
			_topCoinsLeaderboard = LeaderboardManager.Instance.CreateLeaderboard("topcoins");
			_alltimeCoinsLeaderboard = LeaderboardManager.Instance.CreateLeaderboard("alltimecoins");
		}
    }
	
	public void SubmitTopFloor(int pFloors) 
	{		
		// Scores are filed under the active profile's name at the moment of the call, so switching
		// profiles changes whose entry receives the score.
		LeaderboardManager.Instance.SubmitScore(_topFloorLeaderboard, PlayerProfileRegistry.Instance.ActiveProfile.Name, pFloors);
	}

	public void SubmitCoinsCollected(int pCoins) 
	{		
		LeaderboardManager.Instance.SubmitScore(_topCoinsLeaderboard, PlayerProfileRegistry.Instance.ActiveProfile.Name, pCoins);
	}

	public void SubmitAlltimeCoinsCollected(int pCoins) 
	{		
		LeaderboardManager.Instance.SubmitScore(_alltimeCoinsLeaderboard, PlayerProfileRegistry.Instance.ActiveProfile.Name, pCoins);
	}
}
