/*
 * Describes a floor of the given width with the HorizontalMoving skin; once the floor is created,
 * a HorizontalMovingFloor component is added to it.
 */
namespace EVDAFEN
{
public class HorizontalMovingFloorDescription : NormalFloorDescription
{
	public HorizontalMovingFloorDescription(int pWidth)
		: base(pWidth)
	{
	}

	public override string Skin { get { return "HorizontalMoving"; } }

	public override void PostCreate(global::Floor pFloor)
	{
		pFloor.gameObject.AddComponent<global::HorizontalMovingFloor>();
	}
}
}
