/*
 * On every landing, sends the player to maximum jump height and plays the floor's "bump"
 * animation.
 */
using EVDAFEN;
using UnityEngine;

public class BumperFloor : SpecialFloorBehavior
{
	protected void Start()
	{
		_myFloor.PlayerLandedOn += OnPlayerLandedOn;
	}

	protected void OnDestroy()
	{
		if(_myFloor)
			_myFloor.PlayerLandedOn -= OnPlayerLandedOn;
	}
	
	protected void OnPlayerLandedOn(Player pPlayer)
	{
		pPlayer.Movement.JumpMaxHeight();
		PlayAnimation("bump");
	}
}
