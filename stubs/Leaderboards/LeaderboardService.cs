// Stands in for the online leaderboard service: boards by id that take a player's name and score. There
// is no server here: it is not connected and takes nothing unless a test's own call connects it; then the
// submitted scores are kept in memory, in order, so the test can read them.
using System.Collections.Generic;
using UnityEngine;

public static class LeaderboardService
{
	public class Score
	{
		public string PlayerName;
		public int Value;
	}

	private static readonly Dictionary<string, List<Score>> sBoards = new Dictionary<string, List<Score>>();

	/// <summary>Test call: whether the player is signed in to the service.</summary>
	public static bool IsConnected;

	static LeaderboardService()
	{
		Engine.Resetting += () =>
		{
			sBoards.Clear();
			IsConnected = false;
		};
	}

	public static void SubmitScore(string pLeaderboardId, string pPlayerName, int pScore)
	{
		if (!IsConnected)
		{
			Debug.Log("Leaderboards: not connected, score for " + pLeaderboardId + " dropped");
			return;
		}
		List<Score> board;
		if (!sBoards.TryGetValue(pLeaderboardId, out board))
		{
			board = new List<Score>();
			sBoards[pLeaderboardId] = board;
		}
		board.Add(new Score { PlayerName = pPlayerName, Value = pScore });
	}

	/// <summary>Test call: the scores submitted to a board, oldest first (empty for an unknown id).</summary>
	public static IList<Score> GetScores(string pLeaderboardId)
	{
		List<Score> board;
		return sBoards.TryGetValue(pLeaderboardId, out board) ? board.AsReadOnly() : new List<Score>().AsReadOnly();
	}
}
