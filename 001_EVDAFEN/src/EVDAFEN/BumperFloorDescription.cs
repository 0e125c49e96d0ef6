/*
 * Describes a Bumper-skinned floor that is always three segments wide, whatever width is passed,
 * with width extension off; creation adds a BumperFloor.
 */
namespace EVDAFEN
{
public class BumperFloorDescription : NormalFloorDescription
{
	public BumperFloorDescription(int pWidth)
		: base(3)
	{
	}

	public override string Skin { get { return "Bumper"; } }
	public override bool AllowWidthExtension { get { return false; } }

	public override void PostCreate(global::Floor pFloor)
	{
		pFloor.gameObject.AddComponent<global::BumperFloor>();
	}
}
}
