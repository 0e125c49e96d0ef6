/// <summary>
/// Flush is 0 and Add is 1, so an unset field means Flush.
/// </summary>
public enum TTSQueueMode
{
	Flush,
	Add
}
