// Stands in for the GoKit tween library's manager: it keeps the running tweens and advances them each frame.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	private static readonly List<AbstractTween> sTweens = new List<AbstractTween>();
	private static GoKitHost sHost;

	public static Tween to(object pTarget, float pDuration, TweenConfig pConfig)
	{
		var tween = new Tween(pTarget, pDuration, pConfig);
		addTween(tween);
		return tween;
	}

	public static void addTween(AbstractTween pTween)
	{
		if (!sHost)
		{
			// The host of an earlier run went with its objects; so did that run's tweens.
			sTweens.Clear();
			var go = new GameObject("GoKit");
			Object.DontDestroyOnLoad(go);
			sHost = go.AddComponent<GoKitHost>();
		}
		if (!sTweens.Contains(pTween))
			sTweens.Add(pTween);
	}

	/// <summary>Stops every tween of the target where it is, without completing it.</summary>
	public static void killAllTweensWithTarget(object pTarget)
	{
		foreach (var tween in sTweens.ToArray())
		{
			var t = tween as Tween;
			if (t != null && ReferenceEquals(t.target, pTarget))
			{
				t._state = TweenState.Destroyed;
				sTweens.Remove(t);
			}
		}
	}

	internal static void removeTween(AbstractTween pTween)
	{
		sTweens.Remove(pTween);
	}

	internal static void Update()
	{
		foreach (var tween in sTweens.ToArray())
		{
			if (tween._state == TweenState.Destroyed)
				continue;
			if (tween.TargetLost)
			{
				tween._state = TweenState.Destroyed;
				sTweens.Remove(tween);
				continue;
			}
			tween.Advance(tween._updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
		}
	}
}

/// <summary>The hidden object whose Update drives every tween.</summary>
internal class GoKitHost : MonoBehaviour
{
	private void Update()
	{
		Go.Update();
	}
}
