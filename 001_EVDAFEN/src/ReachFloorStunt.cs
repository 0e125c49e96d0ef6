using UnityEngine;

/// <summary>
/// Stunt: land on floor Floor (or higher) in one round.
/// </summary>
public class ReachFloorStunt : Stunt
{
	public int Floor;

	protected override void OnGameStarted()
	{
		_gameContext.Player.Movement.LandedOnFloor += OnLandedOnFloor;
	}

	protected override void OnGameEnded()
	{
		_gameContext.Player.Movement.LandedOnFloor -= OnLandedOnFloor;
	}

	protected void OnLandedOnFloor(Floor pFloor)
	{
		if (!IsCompleted && _gameContext.TowerLayout.GetFloorLevelAtHeight(pFloor.OriginalHeight) >= Floor)
			Complete();
	}
}
