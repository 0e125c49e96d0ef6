/*
 * A zero-width description that allows no extension and does nothing after creation; callers can
 * share the single StaticInstance instead of constructing new ones.
 */
namespace EVDAFEN
{
public class MissingFloorDescription : IFloorDescription
{
	protected static MissingFloorDescription _instance = new MissingFloorDescription();

	public int WidthInSegments { get { return 0; } }
	public string Skin { get { return string.Empty; } }
	public bool AllowWidthExtension { get { return false; } }

	public void PostCreate(global::Floor pFloor)
	{
	}
	
	public static MissingFloorDescription StaticInstance
	{
		get
		{
			return _instance;
		}
	}
}
}
