/*
 * Drifts a floor sideways in one random direction at a random speed, and wraps it to the far side
 * once it passes beyond a band 4 units wider than the tower.
 */
using System;
using EVDAFEN;
using UnityEngine;

using Random = UnityEngine.Random;

public class OnewayMovingFloor : SpecialFloorBehavior
{
	private float _velocity;

	protected void Start()
	{
		var direction = Random.value < .5f;
		_myFloor.SetMirrored(direction);
		
		// Speed is between 4.5 and 7 units per second; when direction is true, the floor moves
		// right and is mirrored.
		_velocity = (direction ? 1 : -1) * (Random.value * 2.5f + 4.5f);
		
		var fullWidth = _myFloor.GameContext.TowerLayout.FullWidthInSegments * _myFloor.GameContext.TowerLayout.SegmentBaseWidth + 4f;
		var totalDistance = (fullWidth + _myFloor.Width);
		// The starting x is spread at random across the whole loop, so floors do not all enter
		// from the edge.
		_myFloor.MoveTo(new Vector3(-fullWidth / 2f - _myFloor.Width + Random.value * totalDistance, _myFloor.Height, 0f));
	}

	protected void Update()
	{
		var fullWidth = _myFloor.GameContext.TowerLayout.FullWidthInSegments * _myFloor.GameContext.TowerLayout.SegmentBaseWidth + 4f;
		
		if(_myFloor.GameContext.IsPaused)
			return;
			
		if(!_myFloor.IsDisintegrated)
		{
			_myFloor.MoveBy(new Vector2(_velocity * Time.deltaTime, 0f));
				
			if(_velocity < 0f)
			{
				// The jump equals the loop length, band width plus floor width, so the motion
				// stays continuous.
				if(_myFloor.Right < -fullWidth/ 2f)
					_myFloor.MoveBy(new Vector2(fullWidth + _myFloor.Width, 0f));
			}
			else
			{
				if(_myFloor.Left > fullWidth / 2f)
					_myFloor.MoveBy(new Vector2(-(fullWidth + _myFloor.Width), 0f));
			}
		}
	}
}
