/*
 * Each frame, turns the player's floor into a milestone number by integer division by
 * MilestoneFloorSpacing. When that number goes above the last one, MilestoneReached is raised with
 * the new milestone and the player's height. Each game start resets the baseline to the milestone
 * at height 0.
 */
using System;
using UnityEngine;

/// <summary>
/// Detects when the player enters a new milestone layer ("CoinPatterns")
/// </summary>
public class MilestoneDetector : MonoBehaviour
{
	public GameContext GameContext;
	
	protected int _currentMilestone;
	
	protected bool _isStarted;
	
	public Action<int,float> MilestoneReached;
	
	protected void Start()
	{
		ResetMilestone();
		
		GameContext.GameStarted += () => ResetMilestone();
		GameContext.GameEnded += () => _isStarted = false;
	}
	
	protected void ResetMilestone()
	{
		if (GameContext.CurrentGameParameters == null) {
			return;
		}
		
		_isStarted = true;
		_currentMilestone = GameContext.TowerLayout.GetFloorLevelAtHeight(0f) / GameContext.TowerLayout.MilestoneFloorSpacing;
	}
	
	protected void Update()
	{
		if (GameContext.TowerLayout == null || !_isStarted)
		{
			return;
		}
		
		var floorAtPlayer = GameContext.TowerLayout.GetFloorLevelAtHeight(GameContext.Player.Movement.Position.y);
		
		// With a spacing of 10, floor 23 gives milestone 2. Crossing several milestones in one
		// frame raises a single event with the highest one.
		var newMilestone = floorAtPlayer / GameContext.TowerLayout.MilestoneFloorSpacing;
		
		if (_currentMilestone < newMilestone)
		{
			if(MilestoneReached != null)
			{
				MilestoneReached(newMilestone, GameContext.Player.Movement.Position.y);
			}
			// The stored milestone only rises, so dropping back down never raises the event again.
			_currentMilestone = newMilestone;
		}
	}
}
