/// <summary>
/// Four states valued 0 to 3, so a default-initialized field reads Running.
/// </summary>
public enum TweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}
