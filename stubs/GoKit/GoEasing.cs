// Stands in for the GoKit tween library's easing: Robert Penner's equations, from time 0..1 to progress.
using System;

public static class GoEasing
{
	private const float BackAmount = 1.70158f;

	public static float Ease(EaseType pType, float pTime)
	{
		float t = pTime;
		switch (pType)
		{
			case EaseType.SineIn: return 1f - MathF.Cos(t * MathF.PI / 2f);
			case EaseType.SineOut: return MathF.Sin(t * MathF.PI / 2f);
			case EaseType.SineInOut: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
			case EaseType.QuadIn: return t * t;
			case EaseType.QuadOut: return t * (2f - t);
			case EaseType.QuadInOut: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.CubicIn: return t * t * t;
			case EaseType.CubicOut: return 1f - MathF.Pow(1f - t, 3f);
			case EaseType.CubicInOut: return t < 0.5f ? 4f * t * t * t : 1f - 4f * MathF.Pow(1f - t, 3f);
			case EaseType.QuartIn: return MathF.Pow(t, 4f);
			case EaseType.QuartOut: return 1f - MathF.Pow(1f - t, 4f);
			case EaseType.QuartInOut: return t < 0.5f ? 8f * MathF.Pow(t, 4f) : 1f - 8f * MathF.Pow(1f - t, 4f);
			case EaseType.QuintIn: return MathF.Pow(t, 5f);
			case EaseType.QuintOut: return 1f - MathF.Pow(1f - t, 5f);
			case EaseType.QuintInOut: return t < 0.5f ? 16f * MathF.Pow(t, 5f) : 1f - 16f * MathF.Pow(1f - t, 5f);
			case EaseType.ExpoIn: return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
			case EaseType.ExpoOut: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			case EaseType.ExpoInOut:
				if (t <= 0f || t >= 1f)
					return t <= 0f ? 0f : 1f;
				return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : 1f - MathF.Pow(2f, 10f - 20f * t) / 2f;
			case EaseType.CircIn: return 1f - MathF.Sqrt(1f - t * t);
			case EaseType.CircOut: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.CircInOut: return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (1f + MathF.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f))) / 2f;
			case EaseType.ElasticIn: return t <= 0f || t >= 1f ? t : -Elastic(t - 1f, 0.3f);
			case EaseType.ElasticOut: return t <= 0f || t >= 1f ? t : 1f + Elastic(-t, 0.3f);
			case EaseType.ElasticInOut:
				if (t <= 0f || t >= 1f)
					return t;
				return t < 0.5f ? -Elastic(2f * t - 1f, 0.45f) / 2f : 1f + Elastic(1f - 2f * t, 0.45f) / 2f;
			case EaseType.BackIn: return t * t * ((BackAmount + 1f) * t - BackAmount);
			case EaseType.BackOut: return 1f - Ease(EaseType.BackIn, 1f - t);
			case EaseType.BackInOut:
				const float s = BackAmount * 1.525f;
				return t < 0.5f ? 2f * t * t * ((s + 1f) * 2f * t - s) : 1f - 2f * (1f - t) * (1f - t) * ((s + 1f) * 2f * (1f - t) - s);
			case EaseType.BounceIn: return 1f - BounceOut(1f - t);
			case EaseType.BounceOut: return BounceOut(t);
			case EaseType.BounceInOut: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
			default: return t;
		}
	}

	/// <summary>The decaying wave of the elastic eases for pU from -1 to 0 (period pPeriod, amplitude 1).</summary>
	private static float Elastic(float pU, float pPeriod)
	{
		return MathF.Pow(2f, 10f * pU) * MathF.Sin((pU - pPeriod / 4f) * 2f * MathF.PI / pPeriod);
	}

	private static float BounceOut(float pTime)
	{
		float t = pTime;
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f)
			return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f)
			return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}
}
