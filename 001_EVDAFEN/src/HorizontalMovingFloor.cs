using EVDAFEN;
using UnityEngine;

public class HorizontalMovingFloor : SpecialFloorBehavior
{
	protected float _movementCenterPoint;
	protected float _movementCycleAmplitude;
	protected float _movementCycleTime, _movementCyclePeriod = 3f;

	protected void Start()
	{
		float fullWidth = _myFloor.GameContext.TowerLayout.FullWidthInSegments * _myFloor.GameContext.TowerLayout.SegmentBaseWidth;
		float towerLeft = -fullWidth / 2f;
		
		// Example: tower 20 wide and floor 4 wide give amplitude 8 and centre -2, so x swings from
		// -10 to 6.
		_movementCycleAmplitude = (fullWidth - _myFloor.Width) / 2f;
		_movementCenterPoint = towerLeft + _movementCycleAmplitude;
		
		if(_movementCycleAmplitude > 0f)
		{
			// The start phase puts the sine at the initial left edge. With zero amplitude the phase
			// stays 0 and the floor stays at the centre point.
			_movementCycleTime = _movementCyclePeriod * Mathf.Asin(Mathf.Clamp((_myFloor.Left - _movementCenterPoint) / _movementCycleAmplitude, -1f, 1f)) / Mathf.PI;
		}
	}

	protected void Update()
	{
		if(_myFloor.GameContext.IsPaused)
			return;
			
		if(!_myFloor.IsDisintegrated)
		{
			_movementCycleTime += Time.deltaTime;
			// One full swing takes twice the period, 6 seconds.
			_myFloor.MoveTo(new Vector2(
				_movementCenterPoint + Mathf.Sin(_movementCycleTime / _movementCyclePeriod * Mathf.PI) * _movementCycleAmplitude,
				_myFloor.Height
			));
		}
	}
}
