/*
 * A badge that shows a number and appears or disappears with a scale tween. Setting Number updates
 * the text at once. Setting IsVisible tweens only when the value actually changes. The badge grows
 * from zero with a back-out ease or shrinks from full size with a back-in ease, over 0.4 seconds.
 */
using EVDAFEN;
using UnityEngine;

public class NotificationBall : MonoBehaviour
{
    /// <summary>
    /// These tween settings are static, so every ball shares them.
    /// </summary>
    private static TweenConfig _tweenInConfig = new TweenConfig().scale(Vector3.one, false).setEaseType(EaseType.BackOut);
    private static TweenConfig _tweenOutConfig = new TweenConfig().scale(Vector3.zero, false).setEaseType(EaseType.BackIn);

	public tk2dTextMesh NumberTextMesh;

    protected int _number;
    public int Number
    {
        get { return _number; }
        set
        { 
            _number = value;
            Refresh();
        }
    }

    protected bool _isVisible;
    public bool IsVisible
    {
        get { return _isVisible; }
        set
        {
            if(_isVisible != value)
            {
                _isVisible = value;
                if(_isVisible)
                {
                    TweenIn();
                }
                if(!_isVisible)
                {
                    TweenOut();
                }
            }
        }
    }
    
    protected void Start()
    {
	    // Starts at zero scale, which matches _isVisible starting false.
	    transform.localScale = Vector3.zero;
    }

    protected void Update()
    {
    }

    public void ForceHide()
    {
        // Kills any running tweens on the transform so that one still in progress cannot grow the
        // ball again.
        _isVisible = false;
        Go.killAllTweensWithTarget(transform);
        transform.localScale = Vector3.zero;
    }

    protected void TweenIn()
    {
        // Each tween first resets the scale to its start value, so it always runs the full range
        // even after an interrupted tween.
        transform.localScale = Vector3.zero;
        Go.to(transform,0.4f,_tweenInConfig);
    }

    protected void TweenOut()
    {
        transform.localScale = Vector3.one;
        Go.to(transform,0.4f,_tweenOutConfig);
    }

    protected void Refresh()
    {
        NumberTextMesh.text = _number.ToString();
        NumberTextMesh.Commit();
    }
}
