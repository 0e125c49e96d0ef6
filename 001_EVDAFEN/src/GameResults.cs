/// <summary>
/// The results of a game.
/// </summary>
public class GameResults
{
	/// <summary>
	/// Plain data holder. Every field stays zero or false until it is assigned.
	/// </summary>
	public bool CompletedStunts;
	public int NumberOfCombos;
	public int Score;
	public int Floor;
	public int CoinsCollected;
	public int RewardTokensCollected;
}
