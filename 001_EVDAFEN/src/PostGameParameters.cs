/// <summary>
/// Plain data holder for a finished game's results, rewards and follow-up flags.
/// </summary>
public class PostGameParameters
{
	public GameResults Results;
	
    public string NextState = string.Empty;

    public int RewardTokensOpened;
    
    public int LevelupCoinsRewarded;

    public bool RankedUp;

    public bool ShowStuntTutorial;
}
