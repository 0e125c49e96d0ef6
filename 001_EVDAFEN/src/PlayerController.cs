using System.Linq;
using UnityEngine;
using EVDAFEN;

/// <summary>
/// Moves player object around according to player input or other forces.
/// </summary>
[RequireComponent(typeof(PlayerMovement))]
public class PlayerController : MonoBehaviour
{
    public float TiltSensitivity;
    public float TiltDeadZone;
    public float HorizontalControlFactor = 1.0f;

    /// <summary>
    /// Manual override to freeze player input.
    /// </summary>
    private bool _isControlFrozen;
    /// <summary>
    /// freeze player from making jumps
    /// </summary>
    [HideInInspector]
    public bool IsJumpingFrozen;

    [HideInInspector]
    public GameContext GameContext;

    protected PlayerMovement _movement;
    protected TiltInput _tiltInput;
    protected PlayerBodySprite _bodySprite;

    protected float _simulatorTimer;
    protected float _simulatorCycleTime;
    protected AnimationCurve _simulatorCurve;

    public bool IsControlFrozen
    {
        get { return _isControlFrozen; }
        set { _isControlFrozen = value; }
    }

    /// <summary>
    /// While control is frozen, real input is ignored. The value then follows the simulator curve
    /// over one cycle, or stays 0 if no curve is set.
    /// </summary>
    public float TiltInput
    {
        get
        {
            if (!IsControlFrozen)
                return _tiltInput.HorizontalAxis;
            else if (_simulatorCurve != null) // Simulating means we don't actually listen to the user input
                return _simulatorCurve.Evaluate(_simulatorTimer / _simulatorCycleTime);
            else // Otherwise just remain perfectly still
                return 0f;
        }
    }

    public float HorizontalAxis
    {
        get { return _tiltInput.HorizontalAxis; }
    }

    public bool UseTouchInput
    {
        get
        {
            return _tiltInput is TouchInput;
        }
        set
        {
            ChangeInputControlMethod(value);
        }
    }

    /// <summary>
    /// This uses _movement, so Awake must fetch it before the first call.
    /// </summary>
    protected void ChangeInputControlMethod(bool pUseTouch)
    {
        if (pUseTouch)
        {
            _tiltInput = new TouchInput();
        }
        else
        {
            _tiltInput = new TiltInput();
        }

        _movement.UseTouchControl = pUseTouch;
    }

    #region MonoBehaviour

    protected void Awake()
    {
        _movement = GetComponent<PlayerMovement>();

        ChangeInputControlMethod(PlayerProfileRegistry.Instance.ActiveProfile.UseTouchControl);
    }

    protected void Update()
    {
        if (_simulatorCurve != null)
        {
            _simulatorTimer += Time.deltaTime;
            // Wraps the timer into one cycle. _simulatorCycleTime must be positive or this loop
            // never ends.
            while (_simulatorTimer > _simulatorCycleTime)
            {
                _simulatorTimer -= _simulatorCycleTime;
            }
        }

        MoveWithInput(TiltInput);

        // Jump player if he is on the ground
        if (!IsJumpingFrozen && _movement.IsOnFloor)
        {
            _movement.Jump();
        }
    }

    #endregion

    protected void MoveWithInput(float pInput)
    {
        // Move according to touch control directly without any extra smoothing.
        if (UseTouchInput && !IsControlFrozen)
        {
            if (HorizontalControlFactor > 0.0f && GameContext.IsGameRunning)
            {
                _movement.Move(pInput * HorizontalControlFactor);
            }
            else
            {
                _movement.Move(0.0f);
            }
        }
        else if (HorizontalControlFactor > 0.0f && Mathf.Abs(pInput) > TiltDeadZone)
        {
            // Remove the deadzone radius, basically move the dead zone closer towards 0
            pInput -= Mathf.Sign(pInput) * TiltDeadZone;

            // Classic tilt controls, with sensitivity factored in
            float movementFactor = Mathf.Clamp(pInput / TiltSensitivity, -1.0f, 1.0f);
            _movement.Move(movementFactor * HorizontalControlFactor);
        }
        else
        { // don't move inside the dead zone or when horizontal control is disabled
            _movement.Move(0.0f);
        }
    }

    /// <summary>
    /// The curve only drives movement while IsControlFrozen is set. Otherwise real input is used.
    /// </summary>
    public void SimulateInput(AnimationCurve pCurve, float pCycleTime)
    {
        _simulatorCurve = pCurve;
        _simulatorCycleTime = pCycleTime;
        _simulatorTimer = 0f;
    }

    public void StopSimulatingInput()
    {
        _simulatorCurve = null;
    }
}
