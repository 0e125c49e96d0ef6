/*
 * Base behaviour for every in-game pickup, driving its life from placement to removal.
 * ResetAndPlace arms it, Update tracks its position and makes powerups blink and then vanish on
 * timeout, and Take plays sound and particles and calls the subclass's OnPickup. Both Take and a
 * timeout end in RemoveFromGame. The Taken, Vanished and WasReset callbacks let sibling components
 * such as movement scripts follow that cycle. Locked pickups get a lock child object and a paused
 * animation. Subclasses read upgrade data through the active profile's inventory.
 */
using UnityEngine;
using System;

/// <summary>
/// Common features of all pickups.
/// </summary>
public abstract class Pickup : MonoBehaviour
{
    private const int  MaxPickupSounds = 3;
    private const float TimeoutTimeLocked = 10f;
    public float TimeoutTime = 10f;
    /// <summary>
    /// Shared by all pickups, so consecutive pickups rotate through the "pickup_0" to "pickup_2"
    /// channels.
    /// </summary>
    private static int _audioIndex = 0;

    public EVDAFEN.Upgrades    Type;
    public AudioClip[]     PickupSounds;
    public ParticleSystem  PickupParticlesPrefab;
    public ParticleSystem  VanishParticlesPrefab;
    public Transform       LockPrefab;

    protected float                _collisionRadius;
    protected Transform            _myTransform;
    protected bool                 _hasBeenTaken = false;
    protected Transform            _ghostLock = null;
    private float                  _creationTime;
    private Vector2                _lastKnownPosition;
    protected GameContext          _gameContext;

    public Action<Pickup>          Taken;
    public Action<Pickup>          Vanished;
    public Action                  WasReset;

    protected abstract void OnRestart();
    protected abstract void OnPickup(Player pTakingPlayer);
    public    abstract int  GetLevel();

    public GameContext GameContext
    {
        get { return _gameContext; }
    }

    public bool HasBeenTaken
    {
        get { return _hasBeenTaken; }
    }

    public float Lifetime
    {
        get { return Time.time - _creationTime; }
    }

    protected void Awake()
    {
        _myTransform = transform;
    }

    /// <summary>
    /// Turning it on or off twice in a row does nothing the second time. Unlocking restores the
    /// idle squash and animation, removes the lock and resets localScale to one.
    /// </summary>
    public bool HasLockedStyle
    {
        get { return _ghostLock != null; }
        set
        {
            if (value)
            {
                if (_ghostLock == null)
                {
                    IdleSquashing squasher = GetComponent<IdleSquashing>();
                    if (squasher != null)
                    {
                        squasher.enabled = false;
                    }
                    tk2dAnimatedSprite anim = GetComponent<tk2dAnimatedSprite>();
                    if (anim != null)
                    {
                        anim.Pause();
                    }
                    _ghostLock = (Transform)Instantiate(LockPrefab);
                    _ghostLock.parent = transform;
                    _ghostLock.localPosition = Vector3.zero;
                }
            }
            else
            {
                if (_ghostLock != null)
                {
                    IdleSquashing squasher = GetComponent<IdleSquashing>();
                    if (squasher != null)
                    {
                        squasher.enabled = true;
                    }
                    tk2dAnimatedSprite anim = GetComponent<tk2dAnimatedSprite>();
                    if (anim != null)
                    {
                        anim.Play();
                    }
                    Destroy(_ghostLock.gameObject);
                    _ghostLock = null;
                    transform.localScale = Vector3.one;
                }
            }
        }
    }

    /// <summary>
    /// Writes are ignored until Awake has cached the transform.
    /// </summary>
    public Vector2 Position
    {
        get { return _lastKnownPosition; }
        set
        {
            if (_myTransform != null)
            {
                _myTransform.localPosition = value;
                _lastKnownPosition = value;
            }
        }
    }

    public bool CanBeTaken
    {
        get
        {
            if (!IsUnlocked) 
                return false;

            return (!_hasBeenTaken);
        }
    }
    
    public virtual bool IsUnlocked
    {
        get { return true; }
    }

    /// <summary>
    /// The world position is read before RemoveFromGame moves the object, so the burst appears
    /// where the pickup was. The order is sound, OnPickup, removal, particles, then Taken.
    /// </summary>
    public void Take(Player pTakingPlayer)
    {
        if (CanBeTaken)
        {
            Vector3 lastPosition = _myTransform.position;

            if (PickupSounds.Length > 0)
            {
                PlayPickupSoundFrom(PickupSounds);
            }

            OnPickup(pTakingPlayer);

            RemoveFromGame();

            if (PickupParticlesPrefab != null)
            {
                ParticleBurstManager.Instance.Burst(PickupParticlesPrefab, lastPosition);
            }

            if (Taken != null)
            {
                Taken(this);
            }
        }
    }

    /// <summary>
    /// The index steps 0 to 1, then 2, then back to 0. Stopping a channel before replaying on it
    /// cuts off the sound started three pickups earlier.
    /// </summary>
    protected void PlayPickupSoundFrom(AudioClip[] pChoices)
    {
        _audioIndex = (_audioIndex + 1) % MaxPickupSounds;
        EVDAFEN.Audio.Stop("pickup_" + _audioIndex);
        EVDAFEN.Audio.PlayRandom("pickup_" + _audioIndex, pChoices, _myTransform.localPosition);
    }

    /// <summary>
    /// The object is not destroyed. It is parked at x = 250 with the taken flag set, so
    /// ResetAndPlace can reuse it.
    /// </summary>
    public void RemoveFromGame()
    {
        _hasBeenTaken = true;

        // Move it far away
        _myTransform.localPosition = new Vector3(250, _myTransform.localPosition.y, _myTransform.localPosition.z);
    }

    /// <summary>
    /// Passing no parent puts the pickup at the scene root. WasReset runs before OnRestart, and the
    /// locked style is set last from the fresh state.
    /// </summary>
    public void ResetAndPlace(GameContext pContext, Vector2 pPosition, Transform pParent = null)
    {
        _gameContext = pContext;
        _hasBeenTaken = false;
        _myTransform.parent = pParent;
        _myTransform.localPosition = pPosition;
        _lastKnownPosition = pPosition;

        _creationTime = Time.time;

        if (WasReset != null)
        {
            WasReset();
        }

        OnRestart();

        HasLockedStyle = !IsUnlocked;
    }

    protected void Start()
    {
        HasLockedStyle = !IsUnlocked;
    }

    /// <summary>
    /// Only powerups time out. In the last 3 seconds, visibility flips every 1/15 second: at
    /// Lifetime 7.0, (int)105 is even and the pickup shows, while at 7.14, (int)107 is odd and it
    /// hides.
    /// </summary>
    protected void Update()
    {
        if (!_hasBeenTaken)
        {
            _lastKnownPosition = _myTransform.localPosition;

            // Fade out after timeout
            if (IsPowerup)
            {
                // Locked pickups always use the fixed 10 second limit.
                float timeout = IsUnlocked ? TimeoutTime : TimeoutTimeLocked;

                if (Lifetime >= timeout)
                {
                    if (VanishParticlesPrefab != null)
                    {
                        ParticleBurstManager.Instance.Burst(VanishParticlesPrefab, _myTransform.position);
                    }

                    RemoveFromGame();

                    if (Vanished != null)
                    {
                        Vanished(this);
                    }
                }
                else if (Lifetime >= timeout - 3.0f)
                {
                    bool visible = ((int)(Lifetime * 15)) % 2 == 0;
                    EVDAFEN.GameObjectUtility.SetVisibleRecursively(transform, visible);
                }
            }
        }
    }

    public float CollisionRadius
    {
        get { return _collisionRadius; }
    }

    public virtual bool IsPowerup
    {
        get { return true; }
    }

    /// <summary>Picks the upgrade data that matches the player's upgraded status.</summary>
    protected T GetUpgradeData<T>(T[] pUpgradeData) where T : class
    {
        EVDAFEN.PlayerProfile profile = EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile;
        int level = profile.UpgradeInventory.GetLevel<T>();
        if (level == 0)
            return null;

        int max = pUpgradeData.Length - 1;
        if (max < 0)
            throw new System.Exception("UpgradeData not defined for " + this);

        level = Mathf.Clamp(level - 1, 0, max);

        return pUpgradeData[level];
    }

    /// <summary>Retrieves only the upgrade level.</summary>
    protected int GetUpgradeLevel<T>() where T : class
    {
        EVDAFEN.PlayerProfile profile = EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile;
        return profile.UpgradeInventory.GetLevel<T>();
    }
    
    

} // Pickup
