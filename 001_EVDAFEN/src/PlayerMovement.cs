/*
 * Moves the player through the tower by hand-written kinematics instead of a physics engine. Each
 * unfrozen Update eases horizontal speed toward the input, checks whether the current floor still
 * holds, applies gravity, integrates velocity plus a separate decaying forced velocity, clamps at
 * the walls, then detects landings against the provider's floor list and places the shadow.
 * Standing is modelled only by _standingOnFloor: Jump and falling clear it, and a landing or
 * PlaceOnFloor sets it. Landings on higher levels build a combo counted in floors skipped,
 * reported through the combo events, while the animation code picks clips and spins the sprite for
 * fast cartwheel jumps.
 */
using UnityEngine;
using System;

public class PlayerMovement : MonoBehaviour {
	/* Events */
	public event Action<Floor> LandedOnFloor;
	public event Action<Floor> PlacedOnFloor;

	public event Action<int, int> ComboProgressed;
	public event Action<int, int> ComboFinished;
	public event Action<int, int> ComboFailed;

	public event Action Jumped;
	public event Action Died;

	/* Physics */
	public float FootWidth;
	public float Gravity;
	public bool HasGravity = true;
	public float RunSpeed;
	public float RunAcceleration;
	public float JumpSpeed;
	public float JumpHorizontalContribution;
	public float MaximumFallSpeed;
	public float MaximumHorizontalSpeed;

	[HideInInspector]
	public bool IsMovementFrozen;

	protected Vector2 _velocity = Vector2.zero;

	protected Vector2 _forcedVelocity = Vector2.zero;
	protected Vector2 _forcedVelocityDecay = Vector2.zero;

	private bool _isJumpFrozen;

	public bool IsJumpFrozen {
		get { return _isJumpFrozen; }
		// Freezing jumps also ends any cartwheel in progress, so the sprite stops spinning.
		set { _isJumpFrozen = value; if (_isJumpFrozen) _isCartwheelJumping = false; }
	}

	private Vector2 _leftFootPosition;
	private Vector2 _rightFootPosition;

	protected Transform _myTransform;

	protected void Awake() {
		_myTransform = transform;
		_sprite = GetComponentInChildren<PlayerBodySprite>();
	}

	/* Game data */
	public Player Player;
	public GameContext GameContext;

	public EVDAFEN.IFloorProvider FloorProvider { get { return GameContext.LevelGenerator; } }

	/* Visuals */
	public ParticleSystem LandingParticlePrefab;
	public ParticleSystem SmallLandingParticlePrefab;

	private readonly Vector3 LandingParticleOffset = new Vector3(0.0f, 0.0f, -2.0f);

	protected PlayerBodySprite _sprite;

	public tk2dSprite Shadow;

	public float ShadowScale = 0.75f;

	protected Floor _standingOnFloor;

	protected float _desiredHorizontalMovement;

	protected int _lastFloorLevel;

	protected int _comboFloorCounter;
	protected int _comboJumps;

	protected bool _isAnimationFrozen;

	protected bool _isCartwheelJumping;
	protected float _cartwheelRotationSpeed;
	protected float _cartwheelJumpAngle;

	protected float _tempLastLandedTime;

	protected PlayerBodySprite.BodySpriteClipId _cartwheelAnimation = PlayerBodySprite.BodySpriteClipId.Cartwheel;
	protected bool _cartwheelCanChangeAnimation = true;

	public bool IsAnimationFrozen {
		get { return _isAnimationFrozen; }
		// Freezing snaps the sprite back to its untransformed pose, because UpdateAnimation, which
		// normally resets it, is skipped while frozen.
		set { _isAnimationFrozen = value; if (_isAnimationFrozen) { _sprite.transform.localEulerAngles = Vector3.zero; _sprite.transform.localPosition = Vector3.zero; } }
	}

	/* Sound */
	public AudioClip RareScreamSoundEffect;
	public float RareScreamProbability;

	public AudioClip HitGroundSoundEffect;

	public float FallToDeath() {
		// choose between normal voices or rare scream voice	
		if(UnityEngine.Random.value < RareScreamProbability)
			EVDAFEN.Audio.Play("falling", RareScreamSoundEffect, _myTransform, false);
		else
			EVDAFEN.Audio.PlayRandom("falling", _sprite.Voice.FallingVoices, _myTransform);
		
		IsMovementFrozen = true;

		if(_comboFloorCounter > 0 && ComboFailed != null)
			ComboFailed(_comboJumps, _comboFloorCounter);

		// The delay grows with height, capped at 0.4 extra: y 600 gives 1.4 + 0.25 = 1.65 s, and y
		// 960 or more gives 1.8 s.
		var deathDelay = 1.4f + Mathf.Min(0.4f, Position.y / 40f / 60f);

		// Invoke calls DeathShakeCamera by name, so renaming that method silently breaks the
		// camera shake and ground-hit sound.
		Invoke("DeathShakeCamera", deathDelay);

		if(Died != null)
			Died();

		return deathDelay;
	}

	protected void DeathShakeCamera() {
		GameContext.TrackingCamera.Shake(0.8f, 0.7f);
		EVDAFEN.Audio.Play("hitground", HitGroundSoundEffect);
	}

	/* Position setting */
	public void Reset() {
		Position = Vector2.zero;
		Velocity = Vector2.zero;

		/* Return to idle state */
		_sprite.transform.localEulerAngles = Vector3.zero;

		Position = Vector2.zero;

		_sprite.ResetPositionAndRotation();
	}

	public void Fly() {
		// Eases vertical speed toward 150 at a rate of twice the frame time. It has to be called
		// every frame to keep rising.
		_velocity = new Vector2(_velocity.x, Mathf.Lerp(_velocity.y, 150.0f, Time.deltaTime * 2f));
	}

	public void Jump() {
		Jump(false);
	}

	public void JumpMaxHeight() {
		Jump(true);
	}

	protected void Jump(bool pForceMaxJump) {
		if(IsJumpFrozen)
			return;

		EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile.Stats.TimesJumped++;

		// The assignment inside the condition records whether this is a cartwheel jump: horizontal
		// speed at 95% or more of the maximum. The spin direction is opposite to the movement
		// sign.
		if(_isCartwheelJumping = Mathf.Abs(_velocity.x) >= MaximumHorizontalSpeed * 0.95f) {
			_cartwheelRotationSpeed = (Mathf.PI * 3.0f) * (_velocity.x < 0 ? 1 : -1);

			// The cartwheel or somersault choice (75/25) is made once and kept until the next
			// landing re-enables it.
			if(_cartwheelCanChangeAnimation) {
				if(UnityEngine.Random.value <= 0.75f)
					_cartwheelAnimation = PlayerBodySprite.BodySpriteClipId.Cartwheel;
				else
					_cartwheelAnimation = PlayerBodySprite.BodySpriteClipId.Somersault;

				_cartwheelCanChangeAnimation = false;
			}

			SpawnLandParticle(true);
		} else {
			SpawnLandParticle(false);
		}

		// Vertical speed is JumpSpeed or more, growing with run speed: JumpSpeed 20, speed 30,
		// contribution 0.8 gives 24. A forced max jump always uses the maximum horizontal speed.
		if(pForceMaxJump)
			_velocity.y = MaximumHorizontalSpeed * JumpHorizontalContribution;
		else
			_velocity.y = Mathf.Max(JumpSpeed, Mathf.Abs(_velocity.x) * JumpHorizontalContribution);
		
		// Leaving the floor here makes IsOnFloor false, so Update stops zeroing vertical velocity
		// and gravity applies.
		_standingOnFloor = null;

		if(_isCartwheelJumping || pForceMaxJump)
			EVDAFEN.Audio.PlayRandom(_sprite.Voice.ComboJumpSoundEffects, _myTransform);
		else
			EVDAFEN.Audio.PlayRandom(_sprite.Voice.JumpSoundEffects, _myTransform);

		if(_sprite != null) {
			if(_comboFloorCounter == 0) {
				if(!_isCartwheelJumping)
					EVDAFEN.Audio.PlayRandom(_sprite.Voice.JumpVoices, _myTransform);
			} else if(!_isCartwheelJumping) {
				EVDAFEN.Audio.PlayRandom(_sprite.Voice.ComboJumpVoices, _myTransform);
			}

			if(_isCartwheelJumping)
				EVDAFEN.Audio.PlayRandom(_sprite.Voice.CartwheelJumpVoices, _myTransform);			
		}

		if(Jumped != null)
			Jumped();		
	}

	public void Move(float pDirection) {
		// Input is a normalised direction from -1 (full left) to 1 (full right). Anything outside
		// that throws.
		if(pDirection < -1.0f || pDirection > 1.0f)
			throw new ArgumentOutOfRangeException("pDirection");

		_desiredHorizontalMovement = pDirection;
	}

	protected void Update() {
		if(!IsMovementFrozen) {
			UpdateMoving();
			// UpdateFalling runs before the vertical clamp below, so a player who just walked off
			// an edge already gets gravity and falling speed this frame.
			UpdateFalling();

			if(IsOnFloor)
				_velocity.y = 0.0f;
			else
				_velocity.y = Mathf.Max(-MaximumFallSpeed, _velocity.y);

			Position += _velocity * Time.deltaTime;
			// Forced velocity is added on top of normal velocity and never feeds into it, so
			// knockbacks do not change run or jump speed.
			Position += _forcedVelocity * Time.deltaTime;

			var decayThisFrame = _forcedVelocityDecay * Time.deltaTime;
			// Each component decays linearly toward zero and is clamped there, so it never
			// reverses sign.
			if(_forcedVelocity.x > 0)
				_forcedVelocity.x = Mathf.Max(0, _forcedVelocity.x - decayThisFrame.x);
			else if(_forcedVelocity.x < 0)
				_forcedVelocity.x = Mathf.Min(0, _forcedVelocity.x - decayThisFrame.x);

			if(_forcedVelocity.y > 0)
				_forcedVelocity.y = Mathf.Max(0, _forcedVelocity.y - decayThisFrame.y);
			else if(_forcedVelocity.y < 0)
				_forcedVelocity.y = Mathf.Min(0, _forcedVelocity.y - decayThisFrame.y);

			// Walls are resolved after integration and before landing, so landing checks use the
			// clamped position.
			UpdateWallCollision();
			UpdateLanding();
			UpdatePickupCollection();

			if(Position.y < 0.0f)
				Position = new Vector2(Position.x, 0.5f); // So player isn't *exactly* on (or below) ground level when they die in run
		}

		if(!IsAnimationFrozen)
			UpdateAnimation();
	}

	protected void UpdateAnimation() {
		if(GameContext.IsPaused)
			return;

		if(_sprite != null) {
			bool isNearlyStill = Mathf.Abs(_velocity.x) <= 0.8f;
			bool isMovingSlowly = Mathf.Abs(_velocity.x) <= 9.0f;

			var spriteClipId = _sprite.CurrentClip;

			if(IsOnFloor) {
				if(isNearlyStill) {
					_sprite.Play(PlayerBodySprite.BodySpriteClipId.Idle);
				} else {
					_sprite.Play(PlayerBodySprite.BodySpriteClipId.Walk);
				}
			} else if(_isCartwheelJumping) {
				_sprite.Play(_cartwheelAnimation);
			} else if(_velocity.y < 0.0f) {
				if(isMovingSlowly) {
					// Entering the fall from a non-fall clip plays the animated variant; switching
					// within the fall family picks the static variant of the new clip. The jump
					// branches below work the same way.
					_sprite.Play(
						spriteClipId == PlayerBodySprite.BodySpriteClipId.Fall ||
						spriteClipId == PlayerBodySprite.BodySpriteClipId.FallStatic ||
						spriteClipId == PlayerBodySprite.BodySpriteClipId.FallStraightStatic ? PlayerBodySprite.BodySpriteClipId.FallStraightStatic : PlayerBodySprite.BodySpriteClipId.FallStraight
					);
				} else {
					_sprite.Play(
						spriteClipId == PlayerBodySprite.BodySpriteClipId.FallStraight ||
						spriteClipId == PlayerBodySprite.BodySpriteClipId.FallStatic ||
						spriteClipId == PlayerBodySprite.BodySpriteClipId.FallStraightStatic ? PlayerBodySprite.BodySpriteClipId.FallStatic : PlayerBodySprite.BodySpriteClipId.Fall
					);
				}
			} else {
				if(isMovingSlowly) {
					_sprite.Play(
						spriteClipId == PlayerBodySprite.BodySpriteClipId.Jump ||
						spriteClipId == PlayerBodySprite.BodySpriteClipId.JumpStatic ||
						spriteClipId == PlayerBodySprite.BodySpriteClipId.JumpStraightStatic ? PlayerBodySprite.BodySpriteClipId.JumpStraightStatic : PlayerBodySprite.BodySpriteClipId.JumpStraight
					);
				} else {
					_sprite.Play(
						spriteClipId == PlayerBodySprite.BodySpriteClipId.JumpStraight ||
						spriteClipId == PlayerBodySprite.BodySpriteClipId.JumpStatic ||
						spriteClipId == PlayerBodySprite.BodySpriteClipId.JumpStraightStatic ? PlayerBodySprite.BodySpriteClipId.JumpStatic : PlayerBodySprite.BodySpriteClipId.Jump
					);
				}
			}

			// When slow and either still or airborne, the sprite is left unmirrored; otherwise it
			// is mirrored when moving right.
			if(isMovingSlowly && (isNearlyStill || !IsOnFloor)) {
				_sprite.IsMirrored = false; // Look backwards
			} else {
				_sprite.IsMirrored = _velocity.x > 0.0f;
			}

			if(_isCartwheelJumping) {
				var halfHeight = _sprite.HalfHeight;

				_cartwheelJumpAngle += _cartwheelRotationSpeed * Time.deltaTime;
				// The angle is kept in radians and converted to degrees. The offset (sin a, 1 -
				// cos a) times half height makes the sprite's origin circle the point half a
				// height above it, so the body spins about its middle.
				_sprite.transform.localEulerAngles = new Vector3(0, 0, (_cartwheelJumpAngle / (Mathf.PI * 2.0f)) * 360.0f);
				_sprite.transform.localPosition = new Vector3(Mathf.Sin(_cartwheelJumpAngle) * halfHeight, (1.0f - Mathf.Cos(_cartwheelJumpAngle)) * halfHeight, 0.0f);
			} else {
				_sprite.transform.localRotation = Quaternion.identity;
				_sprite.transform.localPosition = Vector3.zero;
			}
		}
	}

	protected void UpdateWallCollision() {
		if(GameContext != null && GameContext.TowerLayout != null) {
			// Walls sit symmetrically at half the tower width, e.g. 10 segments of width 2 give
			// -10 and 10.
			float leftWallPosition = -GameContext.TowerLayout.FullWidthInSegments * GameContext.TowerLayout.SegmentBaseWidth * 0.5f;
			float rightWallPosition = GameContext.TowerLayout.FullWidthInSegments * GameContext.TowerLayout.SegmentBaseWidth * 0.5f;

			if(_leftFootPosition.x < leftWallPosition) {
				// A foot past the wall puts the centre half a foot inside. Only velocity into the
				// wall is zeroed, so the player can still move away.
				Position = new Vector2(leftWallPosition + FootWidth * 0.5f, Position.y);

				if(_velocity.x < 0.0f)
					_velocity.x = 0.0f;
			}

			if(_rightFootPosition.x > rightWallPosition) {
				Position = new Vector2(rightWallPosition - FootWidth * 0.5f, Position.y);

				if(_velocity.x > 0.0f)
					_velocity.x = 0.0f;
			}
		}
	}

	protected void UpdateLanding() {
		if(FloorProvider == null)
			return;

		// Starting positions one frame back
		Vector2 fromPosition = Position;
		// The previous frame's position is rebuilt from normal velocity only, without forced
		// velocity.
		Vector2 fromPositionReverse = fromPosition - _velocity * Time.deltaTime;

		var floorNode = FloorProvider.Floors.First;
		for(; floorNode != null; floorNode = floorNode.Next) {
			Floor floor = floorNode.Value;

			// Floors below the player are skipped. The scan reads the list as ordered bottom to
			// top.
			if(!floor.IsSolid || !floor.IsInPlay || floor.Height < fromPosition.y)
				continue;

			// A landing needs foot overlap, falling, and a crossing of the floor height during the
			// last frame: previous y 10.3 and current 9.8 cross a floor at 10, and the player is
			// snapped to 10.
			if(OverlapsFloorHorizontally(floor) && !IsOnFloor && _velocity.y < 0.0f && fromPosition.y <= floor.Height && fromPositionReverse.y > floor.Height) {
				_velocity.y = 0.0f;
				_isCartwheelJumping = false;
				_cartwheelCanChangeAnimation = true;
				_cartwheelJumpAngle = 0.0f;

				_standingOnFloor = floor;

				fromPosition = new Vector2(fromPosition.x, floor.Height);
				Position = fromPosition;

				_tempLastLandedTime = Time.realtimeSinceStartup;

				OnLandedOnFloor(floor);
				break; // Don't care about any lower landings
			}

			// Stops at the first floor above the player, leaving floorNode there (or null) as the
			// start point for the backward shadow search.
			if(floor.Height > fromPosition.y)
				break;
		}

		/* Shadow rendering and finding floor for landing - if we haven't found a floor ahead of time, search (backwards) */
		var floorToCheck = _standingOnFloor;

		float shadowHeight = 0;

		float shadowOpacityMultiplier = 1;

		if(floorToCheck == null) {
			if(floorNode == null)
				floorNode = FloorProvider.Floors.Last;

			// Walks downward from that point and takes the first in-play floor at or below the
			// player that the feet overlap; solidity is not checked here.
			for(; floorNode != null; floorNode = floorNode.Previous) {
				var floor = floorNode.Value;

				if(!floor.IsInPlay || floor.Height > fromPosition.y)
					continue;

				if(OverlapsFloorHorizontally(floor)) {
					floorToCheck = floor;
					break;
				}
			}
		}

		if(floorToCheck != null) {
			shadowHeight = floorToCheck.Height;

			// Within a quarter of the shadow's scale from a floor edge, the shadow shrinks
			// linearly, reaching 0 at the edge.
			if(fromPosition.x < floorToCheck.Left + Shadow.scale.x / 4.0f) {
				shadowOpacityMultiplier = (fromPosition.x - floorToCheck.Left) / (Shadow.scale.x / 4.0f);
			} else if(fromPosition.x > floorToCheck.Right - Shadow.scale.x / 4.0f) {
				shadowOpacityMultiplier = (floorToCheck.Right - fromPosition.x) / (Shadow.scale.x / 4.0f);
			} else {
				shadowOpacityMultiplier = 1.0f;
			}
		}

		if(Shadow != null) {
			Shadow.transform.localPosition = new Vector3(fromPosition.x, shadowHeight, 0);
			// The shadow also shrinks with height above its floor and vanishes at 12 units: 6
			// units up gives 0.5 times ShadowScale.
			Shadow.transform.localScale = Vector3.one * ShadowScale * Mathf.Min(shadowOpacityMultiplier, 1 - Mathf.Clamp(Mathf.Abs(fromPosition.y - shadowHeight) / 12.0f, 0.0f, 1.0f)); 
		}
	}

	protected void UpdatePickupCollection() {
	}

	protected void OnLandedOnFloor(Floor pFloor) {
		// Combo levels come from OriginalHeight, not the current Height.
		int level = GameContext.TowerLayout.GetFloorLevelAtHeight(pFloor.OriginalHeight);

		// Skipping two or more levels adds the levels climbed to the combo and grants one combo
		// jump: from level 5 to 8 adds 3. Landing on any other different level ends the combo, and
		// a same-level landing leaves it untouched.
		if(level > _lastFloorLevel + 1) {
			_comboFloorCounter += level - _lastFloorLevel;
			GiveComboJumps(1);
		} else if(level != _lastFloorLevel) {
			if(_comboFloorCounter > 0 && ComboFinished != null)
				ComboFinished(_comboJumps, _comboFloorCounter);

			_comboFloorCounter = 0;
			_comboJumps = 0;
		}

		_lastFloorLevel = level;

		pFloor.OnPlayerLandedOn(Player);

		if(LandedOnFloor != null)
			LandedOnFloor(pFloor);
	}

	protected void SpawnLandParticle(bool pLarge) {
		if(pLarge)
			ParticleBurstManager.Instance.Burst(LandingParticlePrefab, Player.transform.position + LandingParticleOffset);
		else
			ParticleBurstManager.Instance.Burst(SmallLandingParticlePrefab, Player.transform.position + LandingParticleOffset);
	}

	public void GiveComboJumps(int pJumps) {
		// Zero is accepted and still raises ComboProgressed; negative amounts throw.
		if(pJumps < 0)
			throw new ArgumentOutOfRangeException("pJumps");

		_comboJumps += pJumps;

		if(ComboProgressed != null)
			ComboProgressed(_comboJumps, _comboFloorCounter);
	}

	protected void UpdateFalling() {
		if(_standingOnFloor != null) {
			// The player leaves the floor if it drifts 0.1 or more vertically from it or the feet
			// stop overlapping it horizontally; otherwise they are snapped to its height, so a
			// moving floor carries them.
			if(Mathf.Abs(Position.y - _standingOnFloor.Height) >= 0.1f) {
				_standingOnFloor = null;
			} else {
				/* Check for falls */
				if(!OverlapsFloorHorizontally(_standingOnFloor))
					_standingOnFloor = null;
				else
					Position = new Vector2(Position.x, _standingOnFloor.Height);
			}
		}

		// Gravity is added as given, so its sign sets which way the player accelerates.
		if(HasGravity && !IsOnFloor)
			_velocity.y += Gravity * Time.deltaTime;
	}

	[HideInInspector]
	public bool UseTouchControl;

	public float RunAccelerationTouch = 3.1f;
	public float RunTurnAccelerationTouch = 3.3f;

	protected void UpdateMoving() {
		float targetHorizontalSpeed = _desiredHorizontalMovement * RunSpeed;

		if(UseTouchControl) {
			// With touch control the ease rate differs between running in the current direction
			// and turning or stopping. Each frame moves rate times frame time of the way: 0 toward
			// 10 at rate 3.1 with 0.02 s moves 0.62.
			if(targetHorizontalSpeed < 0 && _velocity.x < 0 || targetHorizontalSpeed > 0 && _velocity.x > 0) {
				//normal speed			
				_velocity.x = Mathf.Lerp(_velocity.x, targetHorizontalSpeed, RunAccelerationTouch * Time.deltaTime);
			} else {
				//acceleration to change players direction of horizontal movement						
				_velocity.x = Mathf.Lerp(_velocity.x, targetHorizontalSpeed, RunTurnAccelerationTouch * Time.deltaTime);
			}
		} else {
			_velocity.x = Mathf.Lerp(_velocity.x, targetHorizontalSpeed, RunAcceleration * Time.deltaTime);
		}

		_velocity.x = Mathf.Clamp(_velocity.x, -MaximumHorizontalSpeed, MaximumHorizontalSpeed);
	}

	protected bool OverlapsFloorHorizontally(Floor pFloor) {
		// The test is inclusive, so a foot exactly on a floor edge counts as overlapping.
		return _leftFootPosition.x <= pFloor.Right && _rightFootPosition.x >= pFloor.Left;
	}

	public void PlaceOnFloor(Floor pFloor) {
		if(pFloor == null)
			throw new ArgumentNullException("pFloor");

		// The player is centred on the floor, and the combo and last level are reset so the next
		// landing is measured from here.
		Position = new Vector2((pFloor.Left + pFloor.Right) / 2.0f, pFloor.Height);
		_standingOnFloor = pFloor;
		_lastFloorLevel = GameContext.TowerLayout.GetFloorLevelAtHeight(pFloor.Height);
		_comboFloorCounter = 0;
		_comboJumps = 0;

		_sprite.Play(PlayerBodySprite.BodySpriteClipId.Idle);

		if(PlacedOnFloor != null)
			PlacedOnFloor(pFloor);
	}

	/* Properties */
	public Vector2 Position {
		get { return _myTransform.localPosition; }
		set {
			// Every position change must go through this setter: it keeps the foot positions used
			// by wall and landing checks in step.
			_myTransform.localPosition = value;
			_leftFootPosition = value + new Vector2(-FootWidth * 0.5f, 0.0f);
			_rightFootPosition = value + new Vector2(FootWidth * 0.5f, 0.0f);
		}
	}

	public Vector2 Velocity {
		get { return _velocity; }
		set { _velocity = value; }
	}

	public bool IsOnFloor {
		get { return _standingOnFloor != null; }
	}

	public int CurrentCombo { get { return _comboFloorCounter; } }
	public int CurrentComboJumps { get { return _comboJumps; } }

	public void ApplyForcedVelocity(Vector2 pVelocity, float pTime) {
		_forcedVelocity = pVelocity;
		// The decay rate makes the forced velocity reach zero after pTime seconds, e.g. (10, 0)
		// over 0.5 s decays by 20 per second.
		_forcedVelocityDecay = _forcedVelocity / pTime;
	}
}
