/*
 * Moves its transform between an In pose and an Out pose, or any named extra pose, either as a
 * tween or as an instant snap. Each State caches a tween config built from its position plus an
 * anchor offset, rotation and scale; ApplyChanges rebuilds those caches after edits. All tween
 * times and delays are multiplied by the static SpeedMultiplier, and a state can play a sound when
 * its motion starts. With RetriggerChildren set, each tween or snap also sends child bistates to
 * their own In or Out pose. Awake disables the component and snaps to Out.
 */
using EVDAFEN;
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Icy Tower Forever/Transform Bistate")]
public class TransformBistate : MonoBehaviour
{
    public enum PositionAnchor
    {
        Center,
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    [Serializable]
    public class State
    {
        public string Id;

        /// <summary>
        /// Run by the cached tween's start and complete callbacks, not by snaps.
        /// </summary>
        public Action onStart;

        public Action onComplete;

        public Vector3 Position = Vector3.zero;

        public Vector3 Scale = Vector3.one;

        public Quaternion Rotation = Quaternion.identity;

        public TransformBistate.PositionAnchor Anchor;

        public float TransitionTime;

        public float TransitionDelay;

        public iTween.EaseType TransitionEaseType;

        public AudioClip SoundEffect;

        /// <summary>
        /// Built once from the pose and the anchor offset at that moment, so later changes to
        /// Position, Scale, Rotation, easing or the corner offset need ApplyChanges.
        /// </summary>
        public TweenConfig GoKitTweenConfig;

        /// <summary>
        /// Scaled length of a tween including its delay, for example (0.4 + 0.2) * 0.85 = 0.51
        /// seconds.
        /// </summary>
        public float FullTransitionTime
        {
            get
            {
                return (this.TransitionTime + this.TransitionDelay) * TransformBistate.SpeedMultiplier;
            }
        }

        /// <summary>
        /// Raised by both tweens and snaps just before the transform starts to change.
        /// </summary>
        public event Action Entering;

        public void SignalEntering()
        {
            if (this.Entering != null)
            {
                this.Entering();
            }
        }

        public void OnStart(AbstractTween tween)
        {
            if (this.onStart != null)
            {
                this.onStart();
            }
        }

        public void OnComplete(AbstractTween tween)
        {
            if (this.onComplete != null)
            {
                this.onComplete();
            }
        }
    }

    public TransformBistate.State InState;
    public TransformBistate.State OutState;
    public TransformBistate.State[] ExtraStates;

    public bool HideOnOut = true;
    public bool ManualControl;
    public bool IgnoreTimeScale = true;
    public bool RetriggerChildren;
    protected Transform _myTransform;
    /// <summary>
    /// Shared by every instance, so changing it rescales all later tweens and delays.
    /// </summary>
    public static float SpeedMultiplier = 0.85f;

    /// <summary>
    /// Only missing configs are built, so configs prepared earlier are kept; the closing SnapOut
    /// also fires the Out state's Entering event.
    /// </summary>
    private void Awake()
    {
        if (this.GetInState().GoKitTweenConfig == null)
        {
            this.SetupTweenConfig(this.GetInState());
        }
        if (this.GetOutState().GoKitTweenConfig == null)
        {
            this.SetupTweenConfig(this.GetOutState());
        }
        base.enabled = false;
        this.SnapOut();
    }

    private void SetupTweenConfig(TransformBistate.State pState)
    {
        if (this._myTransform == null)
        {
            this._myTransform = base.transform;
        }
        TweenConfig tweenConfig = new TweenConfig();
        tweenConfig.easeType = EVDAFEN.TweenCompat.ConvertEaseType(pState.TransitionEaseType);
        // IgnoreTimeScale lets the motion keep running while Time.timeScale is 0 or changed.
        tweenConfig.propertyUpdateType = this.IgnoreTimeScale ? UpdateType.TimeScaleIndependentUpdate : UpdateType.Update;
        tweenConfig.localPosition(pState.Position + this.GetOffset(pState), false);
        tweenConfig.localEulerAngles(pState.Rotation.eulerAngles, false);
        tweenConfig.scale(pState.Scale, false);
        tweenConfig.onStart(new Action<AbstractTween>(pState.OnStart));
        tweenConfig.onComplete(new Action<AbstractTween>(pState.OnComplete));
        pState.GoKitTweenConfig = tweenConfig;
    }

    /// <summary>
    /// Rebuilds every config; unlike GetNamedState, it needs ExtraStates to be non-null.
    /// </summary>
    public void ApplyChanges()
    {
        this.SetupTweenConfig(this.InState);
        this.SetupTweenConfig(this.OutState);
        for (int i = 0; i < this.ExtraStates.Length; i++)
        {
            this.SetupTweenConfig(this.ExtraStates[i]);
        }
    }

    /// <summary>
    /// "in" and "out" are checked first, so an extra state with either Id is never returned; an
    /// unknown Id gives null.
    /// </summary>
    public TransformBistate.State GetNamedState(string pId)
    {
        if (pId == "in")
        {
            return this.InState;
        }
        if (pId == "out")
        {
            return this.OutState;
        }
        if (this.ExtraStates != null)
        {
            for (int i = 0; i < this.ExtraStates.Length; i++)
            {
                if (this.ExtraStates[i].Id == pId)
                {
                    return this.ExtraStates[i];
                }
            }
        }
        return null;
    }

    public TransformBistate.State GetInState()
    {
        return this.InState;
    }

    public TransformBistate.State GetOutState()
    {
        return this.OutState;
    }

    public float TweenIn()
    {
        return this.TweenInWithDelay(this.GetInState().TransitionDelay);
    }

    public float TweenInWithDelay(float pDelay)
    {
        return this.TweenTo(this.GetInState(), pDelay);
    }

    /// <summary>
    /// With HideOnOut, HideThis is scheduled for when the tween ends, or run at once when the state
    /// snapped.
    /// </summary>
    public float TweenOut()
    {
        TransformBistate.State state = this.GetOutState();
        float duration = this.TweenTo(state, state.TransitionDelay);
        if (this.HideOnOut)
        {
            if (duration > 0f)
            {
                base.Invoke("HideThis", duration);
            }
            else
            {
                this.HideThis();
            }
        }
        return duration;
    }

    public void SnapIn()
    {
        this.SnapTo(this.GetInState());
    }

    public void SnapOut()
    {
        this.SnapTo(this.GetOutState());
    }

    /// <summary>
    /// Returns the scaled seconds until the motion finishes, or 0 after a snap. Example:
    /// TransitionTime 0.4 and pDelay 0.2 return (0.4 + 0.2) * 0.85 = 0.51.
    /// </summary>
    protected float TweenTo(TransformBistate.State pState, float pDelay)
    {
        if (this._myTransform == null)
        {
            this._myTransform = base.transform;
        }
        // Cancels every pending Invoke on this component, including a HideThis scheduled by an
        // earlier TweenOut, so a quick TweenIn is not undone by a late hide.
        base.CancelInvoke();
        // A zero or negative time snaps instead of tweening.
        if (pState.TransitionTime <= 0f)
        {
            this.SnapTo(pState);
            return 0f;
        }
        if (pState.GoKitTweenConfig == null)
        {
            this.SetupTweenConfig(pState);
        }
        // The delay is set first, so that Entering handlers can read it.
        pState.GoKitTweenConfig.delay = pDelay * SpeedMultiplier;
        pState.SignalEntering();
        // Earlier tweens on this transform are killed so two tweens never drive it at once.
        Go.killAllTweensWithTarget(this._myTransform);
        AbstractTween tween = Go.to(this._myTransform, pState.TransitionTime * SpeedMultiplier, pState.GoKitTweenConfig);
        tween.timeScale = 1f;
        if (pState.SoundEffect != null)
        {
            // The sound waits for pDelay, as the motion does.
            if (pDelay > 0f)
            {
                base.StartCoroutine(this.DelayedSoundEffect(pDelay, pState.SoundEffect));
            }
            else
            {
                Audio.Play(pState.SoundEffect);
            }
        }
        if (this.RetriggerChildren)
        {
            // GetComponentsInChildren includes this component, hence the self check. Children use
            // their own delays, and any state other than InState, extra states included, sends
            // them out.
            TransformBistate[] bistates = base.GetComponentsInChildren<TransformBistate>();
            for (int i = 0; i < bistates.Length; i++)
            {
                TransformBistate bistate = bistates[i];
                if (!(bistate == this))
                {
                    if (pState == this.InState)
                    {
                        bistate.TweenIn();
                    }
                    else
                    {
                        bistate.TweenOut();
                    }
                }
            }
        }
        return (pState.TransitionTime + pDelay) * SpeedMultiplier;
    }

    protected IEnumerator DelayedSoundEffect(float pDelay, AudioClip pEffect)
    {
        // Waits the same scaled delay the tween applies before moving.
        yield return new WaitForSeconds(pDelay * SpeedMultiplier);
        Audio.Play(pEffect);
    }

    /// <summary>
    /// Sets the pose at once without the tween's start and complete callbacks; tweens on the
    /// transform are killed first so none overrides the new pose.
    /// </summary>
    protected void SnapTo(TransformBistate.State pState)
    {
        if (this._myTransform == null)
        {
            this._myTransform = base.transform;
        }
        pState.SignalEntering();
        Go.killAllTweensWithTarget(this._myTransform);
        this._myTransform.localPosition = pState.Position + this.GetOffset(pState);
        this._myTransform.localScale = pState.Scale;
        this._myTransform.localRotation = pState.Rotation;
        if (this.RetriggerChildren)
        {
            TransformBistate[] bistates = base.GetComponentsInChildren<TransformBistate>();
            for (int i = 0; i < bistates.Length; i++)
            {
                TransformBistate bistate = bistates[i];
                if (!(bistate == this))
                {
                    if (pState == this.InState)
                    {
                        bistate.SnapIn();
                    }
                    else
                    {
                        bistate.SnapOut();
                    }
                }
            }
        }
    }

    protected void HideThis()
    {
    }

    /// <summary>
    /// Kills any tween still targeting the transform when the component is destroyed.
    /// </summary>
    protected void OnDestroy()
    {
        if (this._myTransform == null)
        {
            this._myTransform = base.transform;
        }
        Go.killAllTweensWithTarget(this._myTransform);
    }

    /// <summary>
    /// Each anchor shifts the state's position by the manager's CornerOffset: Top adds y, Bottom
    /// subtracts y, Right adds x, Left subtracts x, and Center keeps 0 on that axis. With a
    /// CornerOffset of (3, 2), TopRight gives (3, 2) and CenterLeft gives (-3, 0).
    /// </summary>
    protected Vector3 GetOffset(TransformBistate.State pState)
    {
        Vector3 cornerOffset = TransformBistateOffsetManager.CornerOffset;
        Vector3 offset = Vector3.zero;
        if (pState.Anchor == TransformBistate.PositionAnchor.TopLeft || pState.Anchor == TransformBistate.PositionAnchor.TopCenter || pState.Anchor == TransformBistate.PositionAnchor.TopRight)
        {
            offset.y += cornerOffset.y;
        }
        else if (pState.Anchor == TransformBistate.PositionAnchor.BottomLeft || pState.Anchor == TransformBistate.PositionAnchor.BottomCenter || pState.Anchor == TransformBistate.PositionAnchor.BottomRight)
        {
            offset.y -= cornerOffset.y;
        }
        if (pState.Anchor == TransformBistate.PositionAnchor.BottomRight || pState.Anchor == TransformBistate.PositionAnchor.CenterRight || pState.Anchor == TransformBistate.PositionAnchor.TopRight)
        {
            offset.x += cornerOffset.x;
        }
        else if (pState.Anchor == TransformBistate.PositionAnchor.BottomLeft || pState.Anchor == TransformBistate.PositionAnchor.CenterLeft || pState.Anchor == TransformBistate.PositionAnchor.TopLeft)
        {
            offset.x -= cornerOffset.x;
        }
        return offset;
    }
}
