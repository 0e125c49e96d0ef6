/// <summary>
/// Values start at 1, so a default zero matches none of the three members.
/// </summary>
public enum FlurryAdSize
{
	Top			= 1,
	Bottom		= 2,
	Fullscreen	= 3
}
