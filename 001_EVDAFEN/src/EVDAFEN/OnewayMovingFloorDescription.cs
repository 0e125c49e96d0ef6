/*
 * Describes a HorizontalMoving-skinned floor two segments wider than requested (for example, 4
 * becomes 6), which gets a OnewayMovingFloor component.
 */
namespace EVDAFEN
{
public class OnewayMovingFloorDescription : NormalFloorDescription
{
	public OnewayMovingFloorDescription(int pWidth)
		: base(pWidth + 2)
	{
	}

	public override string Skin { get { return "HorizontalMoving"; } }

	public override void PostCreate(global::Floor pFloor)
	{
		pFloor.gameObject.AddComponent<global::OnewayMovingFloor>();
	}
}
}
