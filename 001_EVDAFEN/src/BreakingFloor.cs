/*
 * Hooks the floor's landing event so that every landing calls Break on the floor.
 */
using EVDAFEN;
using UnityEngine;

public class BreakingFloor : SpecialFloorBehavior
{
	protected void Start()
	{
		_myFloor.PlayerLandedOn += OnPlayerLandedOn;
	}

	protected void OnDestroy()
	{
		// Unity's object test is false once the floor is destroyed, so unsubscribing is then
		// skipped.
		if(_myFloor)
			_myFloor.PlayerLandedOn -= OnPlayerLandedOn;
	}
	
	protected void OnPlayerLandedOn(Player pPlayer)
	{
		_myFloor.Break();
	}
}
