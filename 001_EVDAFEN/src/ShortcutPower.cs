/*
 * A movement power that lifts the player straight up at a set speed with gravity off, then
 * restores gravity and switches off once the player stops rising. SwitchOn configures player
 * control, the camera soft offset, camera particle effects, the begin and idle sounds, and an
 * optional coin magnet and coin pattern. SwitchOff undoes these and clears the held player, which
 * HasExpired reports.
 */
using UnityEngine;
using System;
using EVDAFEN;

public class ShortcutPower : Power {
	
	public ParticleSystem[] CameraEffects;
	
	public AudioClip BeginSoundEffect;
	public AudioClip IdleSoundEffect;
	public AudioClip EndSoundEffect;
	
	public CoinMagnet CoinMagnetEffectPrefab;

	public bool LoopIdleSound;
	public float BeginSoundFadeOutTime;
	public float IdleSoundFadeOutTime = 0.1f;
	
	public float HorizontalControlFactor = 0.25f;

	public float SoftOffset = 19;
	
	/// <summary>
	/// Only the initial state and SwitchOff leave _player null.
	/// </summary>
	public bool HasExpired {
		get {
			return _player == null;
		}
	}
	
	protected Player _player;
	protected float _targetHeight;
	protected float _liftSpeed;
	protected ParticleSystem[] _activeCameraEffects;
	protected CoinMagnet _coinMagnet;
	protected bool _suppressMovement;

	protected void Awake() {
		this.PowerType = PowerType.Movement;
	}
	
	protected void Start() {
		transform.localPosition = Vector3.zero;
	}
	
	protected virtual void Update() {
		if (!_suppressMovement && _player != null && !_player.GameContext.IsPaused) {
			// Below the target, vertical velocity is overwritten each frame with the lift speed
			// while horizontal velocity is kept. Within 22 units of the target, the camera soft
			// offset eases toward 0 at 30 per second.
			if (_player.Movement.Position.y < _targetHeight) {
				_player.Movement.Velocity = new Vector2(_player.Movement.Velocity.x, _liftSpeed);
				if (_player.Movement.Position.y + 22 > _targetHeight) {
					_player.GameContext.TrackingCamera.SoftOffset =
						Mathf.Max(0, _player.GameContext.TrackingCamera.SoftOffset - 30f * Time.deltaTime);
				}
			}
			else {
				// At the target the power stays on while the player still coasts upward, and
				// switches off on the first frame vertical velocity is zero or less.
				_player.Movement.HasGravity = true;
				if (_player.Movement.Velocity.y > 0) {
					_player.GameContext.TrackingCamera.SoftOffset =
						Mathf.Max(0, _player.GameContext.TrackingCamera.SoftOffset - 30f * Time.deltaTime);
				}
				else {
					SwitchOff();
				}
			}
		}
	}
		
	public virtual void SwitchOn(Player pPlayer, float pHeight, float pSpeed, bool pMediumMagnet, bool pSpawnCoins) {
		if (pPlayer == null) {
			throw new ArgumentNullException("pPlayer");	
		}
		SwitchOn(pPlayer.GameContext);
		_player = pPlayer;
		_player.Movement.HasGravity = false;
		_player.Controller.HorizontalControlFactor = HorizontalControlFactor;
		// The target is relative to the current position: at y 100 with height 45, the lift stops
		// at 145.
		_targetHeight = _player.Movement.Position.y + pHeight;
		_liftSpeed = pSpeed;
		
		_player.GameContext.TrackingCamera.SoftOffset = SoftOffset;
		
		// Particle copies are made only on the first SwitchOn and parented to the camera; later
		// calls replay them.
		if (_activeCameraEffects == null && CameraEffects.Length > 0) {
			_activeCameraEffects = new ParticleSystem[CameraEffects.Length];
			for (int i = 0; i < CameraEffects.Length; i++) {
				ParticleSystem sys = (ParticleSystem) Instantiate(CameraEffects[i]);
				var cam = _player.GameContext.TrackingCamera;
				sys.transform.parent = cam.transform;
				sys.transform.localPosition = new Vector3(0, -18, -cam.transform.position.z);
				_activeCameraEffects[i] = sys;
			}
		}
		if (_activeCameraEffects != null) {
			foreach (ParticleSystem effect in _activeCameraEffects) {
				effect.Play();
			}
		}
		Audio.Stop("shortcut_begin");
		Audio.Stop("shortcut_idle");
		Audio.Play("shortcut_begin", BeginSoundEffect);
		Audio.Play("shortcut_idle", IdleSoundEffect, null, LoopIdleSound);
		
		if (pMediumMagnet) {
			_coinMagnet = CoinMagnet.Activate(_player, CoinMagnetEffectPrefab);
		}
		if (pSpawnCoins) {
			_player.GameContext.ActivateCoinPattern(PowerupSpecialCoinPattern.Shortcut, pHeight);
		}
	}

	public override void SwitchOff() {
		// Player settings are restored only while a player is held; the magnet, effects and sounds
		// are cleared either way.
		if (_player != null) {
			_player.GameContext.DeactivateCoinPattern(PowerupSpecialCoinPattern.Shortcut);
			_player.Controller.HorizontalControlFactor = 1;
			_player.Movement.HasGravity = true;
			_player.Movement.IsAnimationFrozen = false;
			_player.GameContext.TrackingCamera.SoftOffset = 0;
		}
		
		CoinMagnet.Deactivate(_coinMagnet);
		_coinMagnet = null;
		
		if (_activeCameraEffects != null) {
			foreach (ParticleSystem effect in _activeCameraEffects) {
				effect.Stop();
			}
		}
		Audio.Play(EndSoundEffect);
		Audio.FadeOutAndStop("shortcut_idle", IdleSoundFadeOutTime);
		Audio.FadeOutAndStop("shortcut_begin", BeginSoundFadeOutTime);
			
		// Clearing _player here is what makes HasExpired true for owners such as KickbackBooster.
		_player = null;
		base.SwitchOff();
	}
}
