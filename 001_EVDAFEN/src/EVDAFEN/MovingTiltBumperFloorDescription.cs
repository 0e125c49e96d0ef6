/*
 * Describes a moving three-segment bumper that is tilted with a 40% chance, decided once in the
 * constructor; Skin and PostCreate read the same flag, so the skin always matches the bumper
 * component that is added.
 */
namespace EVDAFEN
{
public class MovingTiltBumperFloorDescription : NormalFloorDescription
{
	private bool _isTilted;

	public MovingTiltBumperFloorDescription(int pWidth)
		: base(3)
	{
		_isTilted = UnityEngine.Random.value < .4f;
	}

	public override string Skin { get { return _isTilted ? "TiltBumper" : "Bumper"; } }
	public override bool AllowWidthExtension { get { return false; } }

	public override void PostCreate(global::Floor pFloor)
	{
		if(_isTilted)
		{
			pFloor.gameObject.AddComponent<global::TiltBumperFloor>();
		}
		else
		{
			pFloor.gameObject.AddComponent<global::BumperFloor>();
		}
		
		// Horizontal movement is added in both variants.
		pFloor.gameObject.AddComponent<global::HorizontalMovingFloor>();
	}
}
}
