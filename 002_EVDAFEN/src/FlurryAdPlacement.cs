/// <summary>
/// Values indicating the type of placement for Flurry Ad.
/// </summary>
public enum FlurryAdPlacement
{
	/// <summary>
	/// BannerBottom is 0 and the default; the others follow in order.
	/// </summary>
	BannerBottom,
	BannerTop,
	FullScreen
}
