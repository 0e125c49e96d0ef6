/// <summary>
/// Two members, Lerp at 0 and Slerp at 1, so Lerp is the default.
/// </summary>
public enum SmoothingType
{
	Lerp,
	Slerp
}
