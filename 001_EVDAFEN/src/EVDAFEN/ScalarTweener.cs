using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Tweens one float. The owner calls Update each frame while IsRunning and reads Value; the
	/// tween advances only in those calls, so an owner that stops calling Update pauses it. The
	/// last Update leaves Value on the target.
	/// </summary>
	public class ScalarTweener
	{
		public enum TimescaleMode
		{
			Normal,
			TimescaleIndependent
		}

		private readonly TimescaleMode _timescaleMode;
		private float _from;
		private float _to;
		private float _delay;
		private float _duration;
		private EaseType _ease;
		private float _elapsed;

		public ScalarTweener(TimescaleMode pTimescaleMode)
		{
			_timescaleMode = pTimescaleMode;
		}

		public bool IsRunning { get; private set; }

		public float Value { get; private set; }

		public void Start(float pFrom, float pTo, float pDuration, EaseType pEase = EaseType.Linear)
		{
			Start(pFrom, pTo, 0f, pDuration, pEase);
		}

		public void Start(float pFrom, float pTo, float pDelay, float pDuration, EaseType pEase)
		{
			_from = pFrom;
			_to = pTo;
			_delay = pDelay;
			_duration = pDuration;
			_ease = pEase;
			_elapsed = 0f;
			Value = pFrom;
			IsRunning = true;
		}

		public void Update()
		{
			if (!IsRunning) {
				return;
			}
			_elapsed += _timescaleMode == TimescaleMode.Normal ? Time.deltaTime : Time.unscaledDeltaTime;
			float time = _elapsed - _delay;
			if (time < 0f) {
				return;
			}
			if (time >= _duration) {
				Value = _to;
				IsRunning = false;
				return;
			}
			Value = _from + (_to - _from) * GoEasing.Ease(_ease, time / _duration);
		}

		/// <summary>
		/// Stops where it is; Value keeps its last value.
		/// </summary>
		public void Stop()
		{
			IsRunning = false;
		}
	}
}
