/*
 * Moves the death line that the game-over check compares the player against, plus a floor-collapse
 * line held above it by a tweened offset. The line stays at StartingHeight until the player first
 * reaches StartScrollThresholdHeight. It then rises at a speed read from SpeedCurve, based on how
 * many timed difficulty steps have passed; the step interval comes from the profile's collapse
 * time. Landing in a new 50-floor section pauses it briefly. The line is pulled up when the player
 * gets too far ahead, and the tracking camera's low bound follows it.
 */
using UnityEngine;
using System;
using EVDAFEN;

public class RisingDeathLine : MonoBehaviour {

	public GameContext GameContext;
	
	public Transform DeathGradient;
	
	public float StartingHeight;
	public float ThresholdHeight;
	public float StartScrollThresholdHeight;
	public float MaximumHeightDifference;
	public float MaximumHeightRubberbandFactor;
	
	public float CameraMargin;
	public float MinimumCameraHeight;
	
	public float FloorCollapseOffset;
	public float RecyclingOffset;
	
	public float PauseTimeOnNewSection = 1.5f;
	public float MinimumSpeed = 5;
	public float MaximumSpeed = 21.5f;
	public AnimationCurve SpeedCurve;
	public float MaxDifficultyIncreases;
	public float DifficultyIncreaseInterval;
	public float DifficultyIncreaseIntervalFactor = 1.1f;
	
	public float SpeedFactor;
	
	public float CurrentSpeed {
		get {
			if (!_hasStartedRising) {
				return 0.0f;
			}
			// Maps the share of steps taken through SpeedCurve onto the speed range; with the
			// default 5 and 21.5, a curve value of 0.5 gives 5 + 0.5 * 16.5 = 13.25.
			return MinimumSpeed + SpeedCurve.Evaluate(Mathf.Clamp01(_difficultyIncreases/MaxDifficultyIncreases)) * (MaximumSpeed - MinimumSpeed);
		}
	}
	
	public float DeathLineHeight {
		get {
			return _deathLineHeight;
		}
	}
	
	public float FloorCollapseHeight {
		get {
			return _deathLineHeight + _smoothedFloorCollapseOffset;
		}
	}

	public bool IsRising {
		get {
			return _hasStartedRising;
		}
	}

	public event Action StartedRising;
	public event Action<float> SpeedIncreaseImminent;
	public event Action SpeedIncreased;
				
	protected float _deathLineHeight;
	protected float _difficultyTimer;
	protected int _difficultyIncreases;
	protected bool _hasStartedRising;
	protected bool _hasStopped;
	protected int _lastSection;
	protected float _isPausedUntilTime;
	
	protected float _smoothedFloorCollapseOffset;
	
	/// <summary>
	/// The first tweener bursts the offset upward; the second eases it back toward
	/// FloorCollapseOffset, and Update lets it only ever lower the offset.
	/// </summary>
	EVDAFEN.ScalarTweener _floorCollapseLineTweener = 
		new EVDAFEN.ScalarTweener(EVDAFEN.ScalarTweener.TimescaleMode.Normal);
	EVDAFEN.ScalarTweener _floorCollapseLineDownOnlyTweener = 
		new EVDAFEN.ScalarTweener(EVDAFEN.ScalarTweener.TimescaleMode.Normal);
	
	protected void Awake() {
		GameContext.GameStarted += OnGameStarted;
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Vector3 p1 = new Vector3(0, _deathLineHeight, 0);
		Gizmos.DrawLine(p1 - new Vector3(16, 0), p1 + new Vector3(16, 0));
	}
	
	void Start() {
		GameContext.Player.Movement.LandedOnFloor += OnPlayerLandedOnFloor;
		Restart();
	}
	
	void OnPlayerLandedOnFloor(Floor pFloor) {
		// Integer division groups floor levels into sections of 50 (levels 50-99 are section 1),
		// and only entering a different section pauses the line.
		int newSection = GameContext.TowerLayout.GetFloorLevelAtHeight(pFloor.OriginalHeight);
		newSection /= 50;
		if (_lastSection != newSection) {
			this._lastSection = newSection;
			PauseDeathLine();
		}
	}

	void PauseDeathLine() {
		_isPausedUntilTime = Time.time + PauseTimeOnNewSection;
	}
	
	void OnGameStarted() {
		DifficultyIncreaseInterval = 
			PlayerProfileRegistry.Instance.ActiveProfile.GameplaySettings.CollapseTime;
	}
	
	/// <summary>
	/// Returns all rising state to the start. A null GameContext disables the component; otherwise
	/// the camera low bound is set at once.
	/// </summary>
	public void Restart() {		
		_floorCollapseLineTweener.Stop();
		_floorCollapseLineDownOnlyTweener.Stop();
		
		_deathLineHeight = StartingHeight;
		_smoothedFloorCollapseOffset = 0;
		
		_hasStartedRising = false;
		_hasStopped = false;
		_difficultyTimer = 0.0f;
		_difficultyIncreases = 0;
		_lastSection = 0;
		_isPausedUntilTime = 0;
		
		SpeedFactor = 1;
		
		if (GameContext == null) {
			this.enabled = false;
		}
		else {
			GameContext.TrackingCamera.LowBound = Mathf.Max(MinimumCameraHeight, _deathLineHeight + CameraMargin);
			this.enabled = true;
		}
	}
	
	public void IncreaseDifficulty() {
		// Steps stop at MaxDifficultyIncreases; each step raises CurrentSpeed and bursts the
		// collapse line.
		if (_difficultyIncreases < MaxDifficultyIncreases) {
			_difficultyIncreases++;
			if (SpeedIncreased != null) {
				SpeedIncreased();
			}
			BurstFloorFallLine();
		}
	}
	
	public void BurstFloorFallLine() {
		// The burst target is the player's height above the death line, capped at
		// MaximumHeightDifference, plus 5. Both tweeners' timing values are divided by
		// SpeedFactor, so a larger factor makes them faster.
		float burstOffset = Mathf.Min(MaximumHeightDifference, GameContext.Player.Movement.Position.y - DeathLineHeight) + 5;
		_floorCollapseLineTweener.Start(_smoothedFloorCollapseOffset, 
			burstOffset, 
			0.0f,
		    1/SpeedFactor,
			EaseType.QuadOut);
		_floorCollapseLineDownOnlyTweener.Start(burstOffset, 
			FloorCollapseOffset, 
			1.5f / SpeedFactor,
		    8 / SpeedFactor,
			EaseType.ExpoIn);
	}
	
	public void StopRising() {
		_floorCollapseLineTweener.Stop();
		_floorCollapseLineDownOnlyTweener.Stop();
		// Fixes the offset at its resting value and resets the steps; _hasStopped then freezes
		// movement in Update until Restart.
		_smoothedFloorCollapseOffset = FloorCollapseOffset;
		_difficultyIncreases = 0;
		_hasStopped = true;
	}
	
	void Update() {
		// Paused covers the game pause, StopRising, and the short hold after entering a new
		// section.
		bool isPaused = this.GameContext.IsPaused || _hasStopped || _isPausedUntilTime > Time.time;
		if (!isPaused) {
			if (_floorCollapseLineTweener.IsRunning) {
				_floorCollapseLineTweener.Update();
				_smoothedFloorCollapseOffset = _floorCollapseLineTweener.Value;
			}
			if (_floorCollapseLineDownOnlyTweener.IsRunning) {
				_floorCollapseLineDownOnlyTweener.Update();
				// The down-only value can lower the offset but never raise it, so the upward burst
				// wins until the falling value drops below it.
				if (_floorCollapseLineDownOnlyTweener.Value < _smoothedFloorCollapseOffset) {
					_smoothedFloorCollapseOffset = _floorCollapseLineDownOnlyTweener.Value;
				}
			}
			
			if (!_hasStartedRising) {
				if (GameContext.Player.Movement.Position.y >= StartScrollThresholdHeight) {
					_hasStartedRising = true;
					BurstFloorFallLine();
					if (StartedRising != null) {
						StartedRising();
					}
				}
			}
			else {
				if (_difficultyIncreases < MaxDifficultyIncreases) {
					_difficultyTimer += Time.deltaTime;
					// Warns every frame during the last 3 seconds before a step, passing the
					// seconds left. With an interval of 10 and a factor of 1.1, steps come at 11 s
					// and warnings begin at 8 s.
					if (DifficultyIncreaseInterval > 0 && _difficultyTimer >= DifficultyIncreaseInterval * DifficultyIncreaseIntervalFactor - 3 && 
						SpeedIncreaseImminent != null) {
						SpeedIncreaseImminent(DifficultyIncreaseInterval * DifficultyIncreaseIntervalFactor - _difficultyTimer);
					}
					// Subtracting whole intervals lets a long frame apply several steps; an
					// interval of 0 or less turns steps off.
					while (DifficultyIncreaseInterval > 0 && 
						_difficultyTimer >= DifficultyIncreaseInterval * DifficultyIncreaseIntervalFactor) {
						_difficultyTimer -= DifficultyIncreaseInterval * DifficultyIncreaseIntervalFactor;
						IncreaseDifficulty();
					}
				}
				
				_deathLineHeight += CurrentSpeed * SpeedFactor * Time.deltaTime;
			}
			
			// If the player is more than MaximumHeightDifference above the line, the line snaps or
			// lerps toward that gap. A factor of 0.5 with a 0.016 s frame closes 3.2% of the
			// distance.
			float maximumHeight = GameContext.Player.Movement.Position.y - MaximumHeightDifference;
			if (_hasStartedRising && _deathLineHeight < maximumHeight) {
				float fromHeight = _deathLineHeight;
				if (MaximumHeightRubberbandFactor <= 0) {
					_deathLineHeight = maximumHeight;
				}
				else {
					_deathLineHeight = Mathf.Lerp(_deathLineHeight, maximumHeight, Mathf.Min(1, Time.deltaTime / MaximumHeightRubberbandFactor));
				}
				// Shrinking the offset by the amount the line rose keeps the collapse height in
				// place during catch-up, but never below FloorCollapseOffset.
				if (_smoothedFloorCollapseOffset > FloorCollapseOffset) {
					_smoothedFloorCollapseOffset = Mathf.Max(FloorCollapseOffset,  
						_smoothedFloorCollapseOffset - (_deathLineHeight - fromHeight));
				}
			}
			
			GameContext.TrackingCamera.LowBound = Mathf.Max(MinimumCameraHeight, _deathLineHeight + CameraMargin);
		}
		
		if (DeathGradient != null) {
			// The gradient is shown only once rising has begun, and it tracks the line even while
			// paused.
			if (_hasStartedRising) {
				DeathGradient.transform.position = new Vector3(0, _deathLineHeight + 86, 0);
				DeathGradient.renderer.enabled = true;
			}
			else {
				DeathGradient.renderer.enabled = false;
			}
		}
		
		// Editor debug lines: red for the death line, magenta for the collapse height.
		Debug.DrawLine(new Vector3(-12, _deathLineHeight, 0), new Vector3(12, _deathLineHeight, 0), Color.red);
		Debug.DrawLine(new Vector3(-12, FloorCollapseHeight, 0), new Vector3(12, FloorCollapseHeight, 0), Color.magenta);
	}
}
