/*
 * Describes a floor of the given width with the Ghost skin, which gets a GhostFloor component once
 * created.
 */
namespace EVDAFEN
{
public class GhostFloorDescription : NormalFloorDescription
{
	public GhostFloorDescription(int pWidth)
		: base(pWidth)
	{
	}

	public override string Skin { get { return "Ghost"; } }

	public override void PostCreate(global::Floor pFloor)
	{
		pFloor.gameObject.AddComponent<global::GhostFloor>();
	}
}
}
