/*
 * Describes a three-segment Bumper floor, whatever width is passed, and adds both the bumper and
 * the horizontal-moving components after creation.
 */
namespace EVDAFEN
{
public class MovingBumperFloorDescription : NormalFloorDescription
{
	public MovingBumperFloorDescription(int pWidth)
		: base(3)
	{
	}

	public override string Skin { get { return "Bumper"; } }

	public override void PostCreate(global::Floor pFloor)
	{
		pFloor.gameObject.AddComponent<global::BumperFloor>();
		pFloor.gameObject.AddComponent<global::HorizontalMovingFloor>();
	}
}
}
