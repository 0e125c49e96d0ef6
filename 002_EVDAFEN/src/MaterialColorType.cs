/// <summary>
/// Four members with implicit values 0 to 3, so Color is the default.
/// </summary>
public enum MaterialColorType
{
	Color,
	SpecColor,
	Emission,
	ReflectColor
}
