// Stands in for the GoKit tween library's tweens: AbstractTween, Tween (Transform values of one target) and TweenFlow (a timeline of tweens).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AbstractTween
{
	internal TweenState _state;
	internal UpdateType _updateType;
	private readonly Action<AbstractTween> _onStart;
	private readonly Action<AbstractTween> _onComplete;
	private float _elapsed;
	private bool _started;
	internal float _delay;
	internal float _duration;
	public float timeScale = 1f;
	public bool autoRemoveOnComplete = true;

	protected AbstractTween(float pDuration, TweenConfig pConfig)
	{
		_duration = pDuration;
		if (pConfig != null)
		{
			_delay = pConfig.delay;
			_updateType = pConfig.propertyUpdateType;
			_onStart = pConfig._onStart;
			_onComplete = pConfig._onComplete;
		}
	}

	internal virtual bool TargetLost
	{
		get { return false; }
	}

	public void pause()
	{
		if (_state == TweenState.Running)
			_state = TweenState.Paused;
	}

	public void restart(bool pSkipDelay)
	{
		_elapsed = pSkipDelay ? _delay : 0f;
		_started = false;
		_state = TweenState.Running;
	}

	internal void Advance(float pDeltaTime)
	{
		if (_state == TweenState.Running)
			Goto(_elapsed + pDeltaTime * timeScale);
	}

	/// <summary>Sets the time since the tween was played: it starts once the delay is over and completes at its end.</summary>
	internal void Goto(float pElapsed)
	{
		_elapsed = pElapsed;
		if (_elapsed < _delay)
			return;
		_state = TweenState.Running;
		if (!_started)
		{
			_started = true;
			Begin();
			if (_onStart != null)
				_onStart(this);
			if (_state != TweenState.Running)
				return;
		}
		float time = Math.Min(_elapsed - _delay, _duration);
		Apply(time);
		if (time >= _duration)
		{
			_state = TweenState.Complete;
			if (autoRemoveOnComplete)
				Go.removeTween(this);
			if (_onComplete != null)
				_onComplete(this);
		}
	}

	/// <summary>Takes the start values as the tween begins.</summary>
	protected abstract void Begin();

	/// <summary>Sets the values for a time between 0 and the duration.</summary>
	protected abstract void Apply(float pTime);
}

public class Tween : AbstractTween
{
	private readonly TweenProperty[] _properties;
	private readonly EaseType _easeType;

	public object target { get; private set; }

	public Tween(object pTarget, float pDuration, TweenConfig pConfig) : base(pDuration, pConfig)
	{
		target = pTarget;
		_easeType = pConfig.easeType;
		_properties = pConfig._properties.Select(p => p.Copy()).ToArray();
	}

	internal override bool TargetLost
	{
		get { return target == null || (target is UnityEngine.Object && !(UnityEngine.Object)target); }
	}

	protected override void Begin()
	{
		foreach (var property in _properties)
			property.Begin((Transform)target);
	}

	protected override void Apply(float pTime)
	{
		float eased = GoEasing.Ease(_easeType, _duration > 0f ? pTime / _duration : 1f);
		foreach (var property in _properties)
			property.Apply((Transform)target, eased);
	}
}

public class TweenFlow : AbstractTween
{
	private readonly List<KeyValuePair<float, AbstractTween>> _items = new List<KeyValuePair<float, AbstractTween>>();

	public TweenFlow() : base(0f, null)
	{
	}

	internal override bool TargetLost
	{
		get { return _items.Any(i => i.Value.TargetLost); }
	}

	/// <summary>Adds a tween that starts pStartTime seconds into the flow; the flow lasts until its last tween ends.</summary>
	public TweenFlow insert(float pStartTime, AbstractTween pTween)
	{
		_items.Add(new KeyValuePair<float, AbstractTween>(pStartTime, pTween));
		_items.Sort((a, b) => a.Key.CompareTo(b.Key));
		_duration = Math.Max(_duration, pStartTime + pTween._delay + pTween._duration);
		return this;
	}

	protected override void Begin()
	{
		foreach (var item in _items)
			item.Value.restart(false);
	}

	protected override void Apply(float pTime)
	{
		foreach (var item in _items)
		{
			if (pTime >= item.Key && item.Value._state == TweenState.Running)
				item.Value.Goto(pTime - item.Key);
		}
	}
}
