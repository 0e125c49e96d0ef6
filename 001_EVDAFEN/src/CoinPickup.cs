/*
 * Handles a coin that animates, can be pulled toward a target by a magnet, can vanish after a
 * timed blink, and credits its definition's value to the collecting player. ResetAndPlace chooses
 * the definition by coin type before the base placement runs. OnRestart clears magnet state and
 * restarts the sprite clip at an offset based on position. While CanBeTaken holds, Update either
 * moves an attracted coin or counts down the vanish timer. AttractTowards starts the pull and the
 * trail effect, which OnPickup and OnRestart hide again.
 */
using UnityEngine;

/// <summary>
/// Pickup that can be collected by the player
/// </summary>
public sealed class CoinPickup : Pickup
{
    public TrailRenderer MagnetAttractTrail;
    public CoinDefinition[] Definitions;

    /// <summary>
    /// Chosen in ResetAndPlace and null until then; if no entry of Definitions matches the
    /// requested type, the previous definition is kept.
    /// </summary>
    private CoinDefinition _definition;

    private Transform _attractTarget;
    private float _attractSpeed;
    /// <summary>
    /// Units per second squared added to _attractSpeed each frame while attracted; AttractTowards
    /// overwrites this 120 default.
    /// </summary>
    private float _attractAcceleration = 120f;

    /// <summary>
    /// Seconds left before the coin vanishes; zero or less means no countdown is running.
    /// </summary>
    private float _vanishTimer;

    public CoinDefinition Definition
    {
        get { return this._definition; }
    }
    
	private void Awake()
    {
        base.Awake();

        this._collisionRadius = 1.0f;
	}

    protected override void OnPickup(Player pTakingPlayer)
    {
        int value = this._definition.Value;
        PlayPickupSoundFrom(_definition.PickupSounds);
        pTakingPlayer.PickupCollector.OnCoinCollected(value);

        // Restores normal animation speed, which AttractTowards raises to 3, before stopping the
        // sprite.
        this.GetSprite().animationSpeed = 1;
        this.GetSprite().Stop();

        this.HideMagnetEffect();
    }

    /// <summary>
    /// Reset all variables and activate this pickup on a certain position
    /// </summary>
    /// <param name="pContext"></param>
    /// <param name="pPosition">Local position within the specified parent</param>
    /// <param name="pParent"></param>
    public void ResetAndPlace(GameContext pContext, Vector2 pPosition, Transform pParent, CoinType pType)
    {
        // Linear search where the first matching Type wins, so a later duplicate definition in the
        // array is never used.
        foreach (CoinDefinition def in Definitions)
        {
            if (def.Type == pType)
            {
                this._definition = def;
                break;
            }
        }

        // Clears any countdown left from a previous use, so a reused coin does not vanish early.
        this._vanishTimer = 0.0f;
        this.GetSprite().Play();

        // Base placement runs last, after the definition and timer are ready.
        this.ResetAndPlace(pContext, pPosition, pParent);
    }

    /// <summary>
    /// Make this pickup vanish after the given number of seconds
    /// </summary>
    public void VanishAfterSeconds(float pTime)
    {
        this._vanishTimer = pTime;
    }

    /// <summary>
    /// Get the level this pickup is placed on
    /// </summary>
    /// <returns>Level of floor</returns>
    public override int GetLevel()
    {
        return 1;
    }

    protected override void OnRestart()
    {
        // Reset the values set from magnets
        _attractTarget = null;
        _attractSpeed = 0.0f;

        this.HideMagnetEffect();

        // Sync up the animation across all coin pickups instantly
        tk2dAnimatedSprite sprite = this.GetSprite();
        // Skipped while no definition is chosen, since the clip name comes from the definition.
        if (sprite != null && this._definition != null)
        {
            Vector3 lp = this.transform.localPosition;
            int clipId = sprite.GetClipIdByName(this.Definition.Clip);

            // offset the start time by position
            float length = sprite.anim.clips[clipId].frames.Length / sprite.anim.clips[clipId].fps;
            // Coins on the same diagonal (equal y minus x) get the same phase. For example, an
            // 8-frame clip at 16 fps has length 0.5; a coin at x=10, y=2 gives 0.066 - 0.33 =
            // -0.264, and -0.264 % 0.5 stays -0.264.
            float frameOffset = (lp.y * 0.033f - lp.x * 0.033f) % length;
            // C# % keeps the sign of the dividend, so a negative offset is wrapped into 0..length.
            // In the example, -0.264 + 0.5 gives 0.236.
            while (frameOffset < 0)
            {
                frameOffset += length;
            }
            sprite.Play(clipId, frameOffset);
        }
    }

    /// <summary>
    /// Returns true if this pickup is powerup
    /// </summary>
    public override bool IsPowerup
    {
        get
        {
            return false;
        }
    }

	private void Start()
    {
        base.Start();
        this.OnRestart();
	}

    private void Update()
    {
        base.Update();

        if (this.CanBeTaken)
        {
            // Attraction effect
            if (_attractTarget != null)
            {
                // Speed starts from the zero set by AttractTowards and grows linearly each frame.
                _attractSpeed += Time.deltaTime * this._attractAcceleration;
                Vector3 to = _attractTarget.position - _myTransform.position;

                // Mathf.Min limits the step to the remaining distance, so the coin stops on the
                // target instead of overshooting it.
                _myTransform.position += to.normalized * Mathf.Min(to.magnitude, _attractSpeed * Time.deltaTime);
            }
            else if (this._vanishTimer > 0.0f)
            {
                this._vanishTimer -= Time.deltaTime;

                // When the timer crosses zero, the coin is marked taken and moved to (1000, 0, 0).
                // Before that, it stays visible above 1.5 seconds and then blinks, toggling every
                // 1/15 second of real time.
                if (this._vanishTimer < 0)
                {
                    this._hasBeenTaken = true;
                    this._myTransform.position = new Vector3(1000, 0, 0);
                }
                else
                {
                    // Ticking-clock effect
                    this.renderer.enabled = this._vanishTimer > 1.5f || (Time.realtimeSinceStartup * 15f % 2f >= 1f);
                }
            }
        }
        else
        {
            // A coin that can no longer be taken drops its target, so it stops moving.
            this._attractTarget = null;
        }
    }

    public bool IsAttracting
    {
        get
        {
            return this._attractTarget != null;
        }
    }

    public void AttractTowards(Transform pTarget, float pAttractAcceleration)
    {
        // A repeat call with the same target leaves speed and acceleration alone, so the pull
        // keeps accelerating instead of restarting from zero. Coins that can't be taken ignore the
        // call.
        if (_attractTarget != pTarget && this.CanBeTaken)
        {
            _attractTarget = pTarget;
            _attractSpeed = 0;
            this._attractAcceleration = pAttractAcceleration;

            if (this.MagnetAttractTrail != null)
            {
                this.MagnetAttractTrail.time = 0.3f;
                this.MagnetAttractTrail.GetComponent<ParticleSystem>().enableEmission = true;
            }

            // Triples animation speed while attracted; OnPickup sets it back to 1.
            this.GetComponent<tk2dAnimatedSprite>().animationSpeed = 3f;
        }
    }

    private void HideMagnetEffect()
    {
        if (this.MagnetAttractTrail != null)
        {
            this.MagnetAttractTrail.time = 0;
            this.MagnetAttractTrail.GetComponent<ParticleSystem>().enableEmission = false;
        }
    }

    private tk2dAnimatedSprite _sprite;
    /// <summary>
    /// Looks up the tk2dAnimatedSprite component on first use and caches it for later calls.
    /// </summary>
    private tk2dAnimatedSprite GetSprite()
    {
        if (this._sprite == null)
        {
            this._sprite = this.gameObject.GetComponent<tk2dAnimatedSprite>();
        }
        return this._sprite;
    }
}
