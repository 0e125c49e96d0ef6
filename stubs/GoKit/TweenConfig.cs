// Stands in for the GoKit tween library's TweenConfig: the target values and options a tween copies when made.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TweenConfig
{
	internal readonly List<TweenProperty> _properties = new List<TweenProperty>();
	internal Action<AbstractTween> _onStart;
	internal Action<AbstractTween> _onComplete;
	public float delay;
	public EaseType easeType;
	public UpdateType propertyUpdateType;

	public TweenConfig localPosition(Vector3 pEndValue, bool pIsRelative = false)
	{
		return Add(t => t.localPosition, (t, v) => t.localPosition = v, pEndValue, pIsRelative, null);
	}

	public TweenConfig localEulerAngles(Vector3 pEndValue, bool pIsRelative = false)
	{
		return Add(t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, pEndValue, pIsRelative, null);
	}

	public TweenConfig scale(Vector3 pEndValue, bool pIsRelative = false)
	{
		return Add(t => t.localScale, (t, v) => t.localScale = v, pEndValue, pIsRelative, null);
	}

	public TweenConfig scale(float pEndValue, bool pIsRelative = false)
	{
		return scale(Vector3.one * pEndValue, pIsRelative);
	}

	/// <summary>Moves the world position along the spline; a relative path is offset by the start position.</summary>
	public TweenConfig positionPath(GoSpline pPath, bool pIsRelative = false)
	{
		return Add(t => t.position, (t, v) => t.position = v, Vector3.zero, pIsRelative, pPath);
	}

	public TweenConfig setEaseType(EaseType pEaseType)
	{
		easeType = pEaseType;
		return this;
	}

	public TweenConfig onStart(Action<AbstractTween> pOnStart)
	{
		_onStart = pOnStart;
		return this;
	}

	public TweenConfig onComplete(Action<AbstractTween> pOnComplete)
	{
		_onComplete = pOnComplete;
		return this;
	}

	private TweenConfig Add(Func<Transform, Vector3> pGet, Action<Transform, Vector3> pSet, Vector3 pEnd, bool pIsRelative, GoSpline pPath)
	{
		_properties.Add(new TweenProperty { Get = pGet, Set = pSet, End = pEnd, IsRelative = pIsRelative, Path = pPath });
		return this;
	}
}

/// <summary>One tweened Transform value; each tween holds its own copy, so a reused config shares no state.</summary>
internal class TweenProperty
{
	public Func<Transform, Vector3> Get;
	public Action<Transform, Vector3> Set;
	public Vector3 End;
	public bool IsRelative;
	public GoSpline Path;
	private Vector3 _start;

	public TweenProperty Copy()
	{
		return (TweenProperty)MemberwiseClone();
	}

	public void Begin(Transform pTarget)
	{
		_start = Get(pTarget);
	}

	public void Apply(Transform pTarget, float pEased)
	{
		if (Path != null)
			Set(pTarget, Path.GetPoint(pEased) + (IsRelative ? _start : Vector3.zero));
		else
		{
			var end = IsRelative ? _start + End : End;
			Set(pTarget, _start + (end - _start) * pEased);
		}
	}
}
