/*
 * Moves a reward token up from its spawn point while it sways sideways around its starting x. The
 * sway amplitude grows in over the first two seconds. The script hooks the sibling Pickup's
 * callbacks in Awake. A reset starts the motion at VerticalSpeedMaximum, and being taken or
 * vanishing stops it. Once the token is more than 9 units above the player, it slows by 60 units
 * per second squared down to VerticalSpeed.
 */
using UnityEngine;

public class RewardTokenMovement : MonoBehaviour
{
    public float           Amplitude;
    public float           VerticalSpeed;
    public float           VerticalSpeedMaximum;
    public float           HorizontalSpeed;
    public ParticleSystem  SpawnParticleTrailPrefab;

    protected Transform        _myTransform;
    protected Pickup           _myPickup;
    protected ParticleSystem   _spawnTrail;
    protected float            _actualVerticalSpeed;
    protected bool             _isActive;
    protected float            _startTime;
    protected Vector2          _startPosition = Vector2.zero;

    protected void Awake()
    {
        _myTransform = transform;
        _myPickup = GetComponent<Pickup>();

        if (_myPickup != null)
        {
            _myPickup.WasReset += OnPickupReset;
            _myPickup.Vanished += OnPickupTakenOrVanished;
            _myPickup.Taken    += OnPickupTakenOrVanished;
        }
    }

    protected void OnPickupReset()
    {
        // The trail is made once and kept as a child, so a reused token does not pile up trails.
        if (_spawnTrail == null && SpawnParticleTrailPrefab != null)
        {
            _spawnTrail = (ParticleSystem)Instantiate(SpawnParticleTrailPrefab, _myTransform.position, Quaternion.identity);
            _spawnTrail.transform.parent = _myTransform;
            _spawnTrail.transform.localPosition = Vector3.zero;
        }

        _isActive = true;
        _startTime = Time.time;
        _startPosition = _myTransform.localPosition;
        _actualVerticalSpeed = VerticalSpeedMaximum;
    }

    protected void OnPickupTakenOrVanished(Pickup pPickup)
    {
        _isActive = false;
    }

    protected void Update()
    {
        if (_isActive)
        {
            float currentTime = Time.time - _startTime;

            // Goes 0 at spawn, 0.5 after one second and 1 from two seconds on.
            float fade = Mathf.Min(currentTime * 0.5f, 1.0f);

            var playerPosition = _myPickup.GameContext.Player.Movement.Position;

            _myTransform.localPosition = new Vector3(
                _startPosition.x + fade * Mathf.Sin(currentTime * HorizontalSpeed) * Amplitude, 
                _myTransform.localPosition.y + (_actualVerticalSpeed * Time.deltaTime), 
                _myTransform.localPosition.z);

            // With a maximum of 20 and a VerticalSpeed of 5, the token reaches 5 after 0.25
            // seconds above the limit. It never speeds up again until the next reset.
            if (_myTransform.localPosition.y > playerPosition.y + 9)
                _actualVerticalSpeed = Mathf.Max(VerticalSpeed, _actualVerticalSpeed - 60.0f * Time.deltaTime);
        }
    }
}
