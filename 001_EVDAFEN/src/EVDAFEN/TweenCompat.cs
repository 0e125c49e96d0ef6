using System;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// The iTween calls the code still makes, done with GoKit.
	/// </summary>
	public static class TweenCompat
	{
		/// <summary>
		/// The GoKit ease of the same curve: easeInOutQuad becomes QuadInOut. GoKit has no spring or
		/// punch ease; both become ElasticOut, which also overshoots and settles.
		/// </summary>
		public static EaseType ConvertEaseType(iTween.EaseType pEaseType)
		{
			string name = pEaseType.ToString();
			if (!name.StartsWith("ease")) {
				return pEaseType == iTween.EaseType.linear ? EaseType.Linear : EaseType.ElasticOut;
			}
			string curve = name.Substring(4);
			string direction = curve.StartsWith("InOut") ? "InOut" : curve.StartsWith("In") ? "In" : "Out";
			return (EaseType)Enum.Parse(typeof(EaseType), curve.Substring(direction.Length) + direction);
		}

		/// <summary>
		/// Shakes the local position by up to pAmount, dying away over pTime, and ends where it began.
		/// </summary>
		public static void PunchPosition(Transform pTarget, Vector3 pAmount, float pTime)
		{
			Go.addTween(new PunchTween(pTarget, pTime, pAmount, false));
		}

		/// <summary>
		/// Swells the scale by up to pAmount, dying away over pTime, and ends where it began.
		/// </summary>
		public static void PunchScale(this Transform pTarget, Vector3 pAmount, float pTime)
		{
			Go.addTween(new PunchTween(pTarget, pTime, pAmount, true));
		}

		/// <summary>
		/// A GoKit tween of its target that swings about the start value, decaying to it.
		/// </summary>
		private class PunchTween : Tween
		{
			private const float Period = 0.3f;
			private readonly Vector3 _amount;
			private readonly bool _isScale;
			private readonly float _time;
			private Vector3 _start;

			public PunchTween(Transform pTarget, float pTime, Vector3 pAmount, bool pIsScale) : base(pTarget, pTime, new TweenConfig())
			{
				_time = pTime;
				_amount = pAmount;
				_isScale = pIsScale;
			}

			protected override void Begin()
			{
				var transform = (Transform)target;
				_start = _isScale ? transform.localScale : transform.localPosition;
			}

			protected override void Apply(float pTime)
			{
				var transform = (Transform)target;
				float t = _time > 0f ? pTime / _time : 1f;
				float swing = t >= 1f ? 0f : Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * 2f * Mathf.PI / Period);
				if (_isScale) {
					transform.localScale = _start + _amount * swing;
				} else {
					transform.localPosition = _start + _amount * swing;
				}
			}
		}
	}
}
