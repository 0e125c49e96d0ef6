// Stands in for the engine's Mathf.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 360f / (PI * 2f);
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float pF) { return (float)Math.Sin(pF); }
		public static float Cos(float pF) { return (float)Math.Cos(pF); }
		public static float Tan(float pF) { return (float)Math.Tan(pF); }
		public static float Asin(float pF) { return (float)Math.Asin(pF); }
		public static float Acos(float pF) { return (float)Math.Acos(pF); }
		public static float Atan2(float pY, float pX) { return (float)Math.Atan2(pY, pX); }
		public static float Sqrt(float pF) { return (float)Math.Sqrt(pF); }
		public static float Pow(float pF, float pP) { return (float)Math.Pow(pF, pP); }

		public static float Abs(float pF) { return Math.Abs(pF); }
		public static int Abs(int pValue) { return Math.Abs(pValue); }
		public static float Sign(float pF) { return pF >= 0f ? 1f : -1f; }

		public static float Min(float pA, float pB) { return pA < pB ? pA : pB; }
		public static int Min(int pA, int pB) { return pA < pB ? pA : pB; }
		public static float Max(float pA, float pB) { return pA > pB ? pA : pB; }
		public static int Max(int pA, int pB) { return pA > pB ? pA : pB; }

		public static float Min(params float[] pValues)
		{
			if (pValues.Length == 0)
				return 0f;
			float m = pValues[0];
			for (int i = 1; i < pValues.Length; i++)
				m = Min(m, pValues[i]);
			return m;
		}

		public static int Min(params int[] pValues)
		{
			if (pValues.Length == 0)
				return 0;
			int m = pValues[0];
			for (int i = 1; i < pValues.Length; i++)
				m = Min(m, pValues[i]);
			return m;
		}

		public static float Max(params float[] pValues)
		{
			if (pValues.Length == 0)
				return 0f;
			float m = pValues[0];
			for (int i = 1; i < pValues.Length; i++)
				m = Max(m, pValues[i]);
			return m;
		}

		public static int Max(params int[] pValues)
		{
			if (pValues.Length == 0)
				return 0;
			int m = pValues[0];
			for (int i = 1; i < pValues.Length; i++)
				m = Max(m, pValues[i]);
			return m;
		}

		public static float Clamp(float pValue, float pMin, float pMax) { return pValue < pMin ? pMin : pValue > pMax ? pMax : pValue; }
		public static int Clamp(int pValue, int pMin, int pMax) { return pValue < pMin ? pMin : pValue > pMax ? pMax : pValue; }
		public static float Clamp01(float pValue) { return Clamp(pValue, 0f, 1f); }

		public static float Lerp(float pFrom, float pTo, float pT) { return pFrom + (pTo - pFrom) * Clamp01(pT); }

		public static float MoveTowards(float pCurrent, float pTarget, float pMaxDelta)
		{
			return Math.Abs(pTarget - pCurrent) <= pMaxDelta ? pTarget : pCurrent + Sign(pTarget - pCurrent) * pMaxDelta;
		}

		public static float Repeat(float pT, float pLength) { return pT - (float)Math.Floor(pT / pLength) * pLength; }

		// Rounding halves to even, as the engine does.
		public static float Floor(float pF) { return (float)Math.Floor(pF); }
		public static float Round(float pF) { return (float)Math.Round(pF); }
		public static int FloorToInt(float pF) { return (int)Math.Floor(pF); }
		public static int CeilToInt(float pF) { return (int)Math.Ceiling(pF); }
		public static int RoundToInt(float pF) { return (int)Math.Round(pF); }
	}
}
