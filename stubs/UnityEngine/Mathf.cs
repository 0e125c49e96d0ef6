// Stands in for the engine's Mathf.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 360f / (PI * 2f);

		public static float Sin(float pF) { return (float)Math.Sin(pF); }
		public static float Cos(float pF) { return (float)Math.Cos(pF); }
		public static float Asin(float pF) { return (float)Math.Asin(pF); }
		public static float Pow(float pF, float pP) { return (float)Math.Pow(pF, pP); }

		public static float Abs(float pF) { return Math.Abs(pF); }
		public static float Sign(float pF) { return pF >= 0f ? 1f : -1f; }

		public static float Min(float pA, float pB) { return pA < pB ? pA : pB; }
		public static int Min(int pA, int pB) { return pA < pB ? pA : pB; }
		public static float Max(float pA, float pB) { return pA > pB ? pA : pB; }
		public static int Max(int pA, int pB) { return pA > pB ? pA : pB; }

		public static float Clamp(float pValue, float pMin, float pMax) { return pValue < pMin ? pMin : pValue > pMax ? pMax : pValue; }
		public static int Clamp(int pValue, int pMin, int pMax) { return pValue < pMin ? pMin : pValue > pMax ? pMax : pValue; }
		public static float Clamp01(float pValue) { return Clamp(pValue, 0f, 1f); }

		public static float Lerp(float pFrom, float pTo, float pT) { return pFrom + (pTo - pFrom) * Clamp01(pT); }

		public static int FloorToInt(float pF) { return (int)Math.Floor(pF); }
		public static int CeilToInt(float pF) { return (int)Math.Ceiling(pF); }
		// Rounding halves to even, as the engine does.
		public static int RoundToInt(float pF) { return (int)Math.Round(pF); }
	}
}
