/// <summary>
/// Defines the default audience options for a Facebook session.
/// </summary>
public enum FacebookSessionDefaultAudience
{
	/// <summary>
	/// NONE is 0, so an unset field holds NONE.
	/// </summary>
	NONE,
	ONLY_ME,
	FRIENDS,
	EVERYONE
}
