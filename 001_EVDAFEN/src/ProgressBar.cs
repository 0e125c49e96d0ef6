/*
 * Shows a fraction by scaling a sliced sprite's width between 0 and the width it had in Awake.
 * AnimateTo tweens the fraction, and Update applies the tween each frame.
 */
using UnityEngine;
using EVDAFEN;

public class ProgressBar : MonoBehaviour
{
    public tk2dSlicedSprite BarSprite;
    private float _fullWidth;

    private float _percentFilled;
    public float PercentFilled
    {
        get { return _percentFilled; }
        set
        {
            // Clamped to 0..1, so with a full width of 4, a value of 0.25 gives width 1 and 1.5
            // gives 4.
            _percentFilled = Mathf.Clamp01(value);
			
            if (BarSprite != null)
            {
                BarSprite.scale = new Vector3(_fullWidth * _percentFilled, BarSprite.scale.y);
            }
        }
    }

    private void Awake()
    {
        // Starts full. The width read here is the 100% width, so the sprite must be at full size
        // when Awake runs.
        _percentFilled = 1f;
        if (BarSprite != null)
        {
            _fullWidth = BarSprite.scale.x;
        }
    }

    private ScalarTweener _animator = new ScalarTweener(ScalarTweener.TimescaleMode.TimescaleIndependent);
    public void AnimateTo(float pTargetValue, float pTime)
    {
        _animator.Start(PercentFilled, Mathf.Clamp01(pTargetValue), pTime, EaseType.Linear);
    }

    private void Update()
    {
        if (_animator.IsRunning)
        {
            _animator.Update();
            PercentFilled = _animator.Value;
        }
    }
}
