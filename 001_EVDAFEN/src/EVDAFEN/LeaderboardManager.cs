namespace EVDAFEN
{
    /// <summary>
    /// One online leaderboard; its id carries the build's leaderboard prefix.
    /// </summary>
    public class Leaderboard
    {
        public readonly string Id;

        public Leaderboard(string pId)
        {
            Id = pId;
        }
    }

    /// <summary>
    /// Submits scores to the online leaderboard service.
    /// </summary>
    public class LeaderboardManager
    {
        private static LeaderboardManager _instance;

        public static LeaderboardManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LeaderboardManager();
                return _instance;
            }
        }

        public Leaderboard CreateLeaderboard(string pId)
        {
            return new Leaderboard(uFuga.BuildVariables.LeaderboardPrefix + pId);
        }

        public void SubmitScore(Leaderboard pLeaderboard, string pPlayerName, int pScore)
        {
            LeaderboardService.SubmitScore(pLeaderboard.Id, pPlayerName, pScore);
        }
    }
}
