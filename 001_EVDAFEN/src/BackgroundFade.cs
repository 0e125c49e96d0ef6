/*
 * Fades a sprite-based background, and every BackgroundFade beneath it in the hierarchy, between
 * FadedInAlpha and FadedOutAlpha. IsVisible jumps straight to the target alpha. ShouldBeVisible
 * starts a SineOut tween that Update advances each frame. Both push the value through
 * AlphaChanged, which writes it to the tk2d sprites, the renderer's material colour and any
 * GradientFade on the same object. Both also pass the new state on to the cached descendants.
 */
using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;

public class BackgroundFade : MonoBehaviour
{
    public float FadedInAlpha = 1f;
    public float FadedOutAlpha;
    public float FadeTime = 0.5f;
    public bool VisibleByDefault = true;

    private float _currentAlpha;
    private bool _visible = true;

    private tk2dSprite[] _sprites;
    private GradientFade _gradientFade;
    private ScalarTweener _alphaTweener = new ScalarTweener(ScalarTweener.TimescaleMode.TimescaleIndependent);

    private List<BackgroundFade> _children;

    #region Unity entry points

    protected void Awake()
    {
        // GetComponentsInChildren returns this component as well as descendants at any depth, not
        // only direct children, so the loop removes just this object from the list.
        _children = new List<BackgroundFade>(GetComponentsInChildren<BackgroundFade>());
        for (var i = _children.Count - 1; i >= 0; i--)
        {
            if (_children[i] == this)
                _children.RemoveAt(i);
        }

        _sprites = GetComponents<tk2dSprite>();
        _gradientFade = GetComponent<GradientFade>();

        if (_sprites == null)
            Debug.LogError("Can't find sprite component for BackgroundFade");
    }

    protected void Start()
    {
        // The default is applied instantly here, after Awake has filled the descendant list, so
        // the state reaches the children too.
        IsVisible = VisibleByDefault;
    }

    protected void Update()
    {
        if (_alphaTweener.IsRunning)
        {
            _alphaTweener.Update();
            AlphaChanged(_alphaTweener.Value);
        }
    }

    #endregion

    /// <summary>
    /// Sets the alpha at once and cancels any fade in progress. Unlike ShouldBeVisible it has no
    /// early return, so assigning the current value still reapplies the alpha and re-propagates it.
    /// </summary>
    public bool IsVisible
    {
        get { return _visible; }
        set
        {
            _visible = value;

            if (value)
                AlphaChanged(FadedInAlpha);
            else
                AlphaChanged(FadedOutAlpha);

            _alphaTweener.Stop();

            if (_children != null)
            {
                foreach (var kid in _children)
                    kid.IsVisible = _visible;
            }
        }
    }

    public bool ShouldBeVisible
    {
        get { return _visible; }
        set
        {
            if (_visible == value)
                return;

            _visible = value;
            // The tween starts from _currentAlpha, so reversing halfway through a fade continues
            // from the alpha already reached instead of jumping to an end value.
            _alphaTweener.Start(_currentAlpha, (value ? FadedInAlpha : FadedOutAlpha), FadeTime, EaseType.SineOut);

            if (_children != null)
            {
                foreach (var kid in _children)
                    kid.ShouldBeVisible = _visible;
            }
        }
    }

    protected void AlphaChanged(float pValue)
    {
        _currentAlpha = pValue;
        if (_sprites != null)
        {
            foreach (tk2dSprite sprite in _sprites)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, pValue);
            }
        }

        if (renderer != null && renderer.sharedMaterial != null && renderer.sharedMaterial.HasProperty("_Color"))
        {
            renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, pValue);
            // The renderer is switched off at alpha 0.05 or below. At 0.3 it stays on, with its
            // material colour's alpha set to 0.3.
            renderer.enabled = pValue > 0.05f;
        }

        if (_gradientFade != null)
        {
            _gradientFade.Alpha = pValue;
        }
    }
}
