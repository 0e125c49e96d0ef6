/*
 * A bumper that also pushes the player sideways toward the middle: floors whose centre is right of
 * zero push left, all others push right.
 */
using EVDAFEN;
using UnityEngine;

public class TiltBumperFloor : SpecialFloorBehavior
{
	private float _direction;
	
	protected void Start()
	{
		_myFloor.PlayerLandedOn += OnPlayerLandedOn;
		_direction = ((_myFloor.Left + _myFloor.Right) / 2f) > 0f ? -1 : 1;
		// The floor is mirrored when it pushes right, matching the push direction.
		_myFloor.SetMirrored(_direction > 0f);
	}

	protected void OnDestroy()
	{
		if(_myFloor)
			_myFloor.PlayerLandedOn -= OnPlayerLandedOn;
	}
	
	protected void OnPlayerLandedOn(Player pPlayer)
	{
		pPlayer.Movement.ApplyForcedVelocity(
			new Vector2(_direction * 32f, 0), .5f);
		
		pPlayer.Movement.JumpMaxHeight();
		PlayAnimation("bump");
	}
}
