/*
 * Describes a Treasure-skinned floor fixed at three segments, whatever width is passed, with no
 * width extension and a TreasureFloor added once created.
 */
namespace EVDAFEN
{
public class TreasureFloorDescription : NormalFloorDescription
{
	public TreasureFloorDescription(int pWidth)
		: base(3)
	{
	}

	public override string Skin { get { return "Treasure"; } }
	public override bool AllowWidthExtension { get { return false; } }

	public override void PostCreate(global::Floor pFloor)
	{
		pFloor.gameObject.AddComponent<global::TreasureFloor>();
	}
}
}
