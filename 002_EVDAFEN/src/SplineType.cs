/// <summary>
/// Four members valued 0 to 3, so StraightLine, at 0, is the default.
/// </summary>
public enum SplineType
{
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom
}
