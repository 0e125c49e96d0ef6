/*
 * A vertical follow camera that works in LateUpdate. It first applies a shake that decays over
 * time. It then eases toward a target height made of the tracked object's y, TrackingOffset and a
 * velocity-based lead. Dead-zone hysteresis, a fall-behind limit and a floor at LowBound plus
 * _cameraHeightInWorldUnits shape that movement. The Height property removes the soft, menu and
 * shake offsets, so the follow logic works in unshaken coordinates.
 */
using Holoville.HOTween;
using UnityEngine;

public class TrackingCamera : MonoBehaviour
{
	// Public :D
	public Transform TrackingObject;
	public float TrackingOffset;
	public float SoftOffset;
	public float MenuOffset;
	public float VelocityPredictionFactor;
	public float Smoothing;	
	public float FollowDeadZone;
	public float LowBound;
	public float MaxFallbehind;
	public bool IsPaused;
	// Data :3
	protected Vector3 _trackingLastPosition;
	protected Camera _myCamera;
	protected Transform _myTransform;
	protected float _cameraHeightInWorldUnits;
	protected float _smoothedSoftOffset;
	protected float _smoothedMenuOffset;
	protected PlayerMovement _playerMovement;
	protected float _shakeThisFrame;
	protected float _shakeMagnitude;
	protected float _shakeDuration;
	protected float _shakeTimer;
	protected bool _shouldMoveTowardsTarget = true;

	public Camera Camera
	{
		get { return _myCamera; }
	}
	
	private void Awake()
	{
		_myCamera = GetComponentInChildren<Camera>();
		_myTransform = transform;
	}

	private void Start()
	{
		if (TrackingObject != null)
		{
            _cameraHeightInWorldUnits = 2.8f;
            
	        _playerMovement = TrackingObject.GetComponent<PlayerMovement>();
	        if (_playerMovement != null)
            {
				_playerMovement.GameContext.GameStarting += OnGameRestarted;
            }
		}
	}
	
	public void SnapToTarget()
	{
		// The camera never goes below LowBound + 2.8, so with LowBound 0 the height stays at least
		// 2.8.
		Height = Mathf.Max(LowBound + _cameraHeightInWorldUnits, TrackingObject.localPosition.y + TrackingOffset);	
		_trackingLastPosition = TrackingObject.localPosition;
	}
	
	private float TrackingHeight
	{
		get { 
			if (TrackingObject != null)
			{
				// Velocity comes from the position change since _trackingLastPosition, which
				// LateUpdate updates each frame.
				var playerVelocity = (TrackingObject.localPosition - _trackingLastPosition) / Time.deltaTime;
				return TrackingObject.localPosition.y + TrackingOffset + playerVelocity.y * VelocityPredictionFactor;
			}
			return 0f;
		}
	}

     public void OnGameRestarted()
     {
     }
	
	protected float Height
	{
		get { return _myTransform.localPosition.y - _smoothedSoftOffset - _smoothedMenuOffset - _shakeThisFrame; }
		// The shake also shifts the camera sideways by half its vertical amount.
		set { _myTransform.localPosition = new Vector3(_shakeThisFrame * 0.5f, value + _smoothedSoftOffset + _smoothedMenuOffset + _shakeThisFrame, _myTransform.localPosition.z); }
	}

	public void Shake(float pDuration, float pMagnitude)
	{
		_shakeDuration = _shakeTimer = pDuration;
		_shakeMagnitude = pMagnitude;
	}

	private void LateUpdate()
	{
		// With no time step, for example while time is paused, the frame is skipped; otherwise the
		// velocity would divide by zero.
		if (Time.deltaTime <= 0)
		{
			return;
		}

		if (_shakeTimer > 0)
		{
			_shakeTimer -= Time.deltaTime;
			// Height is read before the shake term changes and written back afterwards, so only
			// the shake moves the camera.
			var heightBackup = Height;
			// The amplitude falls linearly to zero. With a duration of 1.4 and a magnitude of 0.3,
			// the swing is 0.15 halfway through.
			_shakeThisFrame = Mathf.Sin(Time.realtimeSinceStartup*90) * _shakeMagnitude * (_shakeTimer/_shakeDuration);
			Height = heightBackup;
		}
		else
		{
			var heightBackup = Height;
			_shakeThisFrame = 0;
			Height = heightBackup;
		}
		
		
		if (TrackingObject != null && !IsPaused)
		{
			var track = TrackingHeight;
			var dif = Mathf.Abs(track - Height);
			var newHeight = Height;
			// Hysteresis: following starts once the gap reaches FollowDeadZone and stops within
			// 0.1 units. With FollowDeadZone 0 it never stops.
			if (!_shouldMoveTowardsTarget && dif >= FollowDeadZone)
			{
				_shouldMoveTowardsTarget = true;
			}
			if (_shouldMoveTowardsTarget)
			{
				// Each frame covers Smoothing × deltaTime of the gap; Smoothing 5 at 0.02 s closes
				// 10%.
				newHeight = Mathf.Lerp(Height, track, Smoothing * Time.deltaTime);
				if (dif <= 0.1f && FollowDeadZone > 0)
				{
					_shouldMoveTowardsTarget = false;
				}
			}

			_smoothedSoftOffset = Mathf.Lerp(_smoothedSoftOffset, SoftOffset, 2.5f * Time.deltaTime);
			_smoothedMenuOffset = Mathf.Lerp(_smoothedMenuOffset, MenuOffset, 5f * Time.deltaTime);

			// The camera stays at or above TrackingHeight + MaxFallbehind; with -2 it lags at most
			// 2 units below the target.
			newHeight = Mathf.Max(TrackingHeight + MaxFallbehind, newHeight);
			
			Height = Mathf.Max (LowBound + _cameraHeightInWorldUnits, newHeight);
			
			_trackingLastPosition = TrackingObject.localPosition;
		}
}}
