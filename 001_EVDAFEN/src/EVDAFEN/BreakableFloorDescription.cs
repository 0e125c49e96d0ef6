/*
 * Describes a floor of the given width with the Breakable skin, which gets a BreakingFloor
 * component once created.
 */
namespace EVDAFEN
{
public class BreakableFloorDescription : NormalFloorDescription
{
	public BreakableFloorDescription(int pWidth)
		: base(pWidth)
	{
	}

	public override string Skin { get { return "Breakable"; } }

	public override void PostCreate(global::Floor pFloor)
	{
		pFloor.gameObject.AddComponent<global::BreakingFloor>();
	}
}
}
