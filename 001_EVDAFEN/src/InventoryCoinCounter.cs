/*
 * Shows the active profile's coin balance plus CoinCountOffset. It either jumps straight to the
 * new figure or, with GradualTick, counts toward it over 0.25 seconds. Update polls the target
 * each frame, starts a count when the target changes, and writes the count's current value. The
 * coin particles play whenever the get-more button's in state starts.
 */
using EVDAFEN;
using UnityEngine;
using System.Linq;
using tk2dDynText = tk2dTextMesh;

/// <summary>
/// Manages the coin counter display.
/// </summary>
/// <remarks>This component distinguishes already displayed values from the coin balance, allowing
/// us to animate coin increments without getting ahead of the action.</remarks>
public class InventoryCoinCounter : MonoBehaviour
{
    public int CoinCountOffset = 0; // kind of cheating, only used to make coin count lag behind the scene when score is added

    public Color[] PositiveColorGradient;
    public Color[] NegativeColorGradient;
    public bool GradualTick = false;
    public TransformBistate GetMoreButton;
    public ParticleSystem MoreCoinsParticles;
		
    private tk2dDynText _text;
    /// <summary>
    /// Starting at -1 makes the first UpdateText see a change; with GradualTick, the first display
    /// counts up from -1.
    /// </summary>
    private int _lastSeenCount = -1;
    private ScalarTweener _countTweener = new ScalarTweener(ScalarTweener.TimescaleMode.TimescaleIndependent);
		
    protected void Awake()
    {
        _text = GetComponent<tk2dDynText>();
        GetMoreButton.GetInState().onStart += PlayMoreCoinsParticles;
    }
    protected void Start()
    {
        UpdateText();
    }

    protected void Update()
    {
        UpdateText();
        if(_countTweener.IsRunning)
        {
            _countTweener.Update();
            UpdateTextTo(_countTweener.Value);
        }
    }
    
    public void UpdateInstantly()
    {
        // Sets the shown count and text at once, and stops any running count so it cannot
        // overwrite the text afterwards.
        _lastSeenCount = TargetNumber;
        UpdateTextTo(TargetNumber);
        _countTweener.Stop();
    }

    protected void UpdateTextTo(float pValue)
    {
        _text.text = TextUtility.FormatInteger((int)pValue);
        // Gradients are applied only when both arrays hold exactly two colours, and negative
        // values use the negative pair.
        if(PositiveColorGradient.Length == 2 && NegativeColorGradient.Length == 2)
        {
            if(pValue >= 0)
            {
                _text.color = PositiveColorGradient[0];
                _text.color2 = PositiveColorGradient[1];
            }
            else
            {
                _text.color = NegativeColorGradient[0];
                _text.color2 = NegativeColorGradient[1];
            }
        }
        _text.Commit();
    }

    protected void UpdateText()
    {
        if(_lastSeenCount != TargetNumber)
        {
            if(GradualTick)
            {
                // The count starts from the previous target, not from the number on screen. For
                // example, if the target goes from 100 to 150 and then to 200 mid-count, the new
                // count runs from 150 to 200.
                _countTweener.Start(_lastSeenCount,TargetNumber,0.25f);
                _lastSeenCount = TargetNumber;
            }
            else
            {
                UpdateInstantly();
            }
        }
    }

    protected int TargetNumber
    {
        // The offset shifts the shown number away from the real balance.
        get { return PlayerProfileRegistry.Instance.ActiveProfile.CoinBalance + CoinCountOffset; }
    }

    protected void PlayMoreCoinsParticles()
    {
        MoreCoinsParticles.Play(true);
    }
}
