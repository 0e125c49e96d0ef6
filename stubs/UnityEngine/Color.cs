// Stands in for the engine's Color.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float pR, float pG, float pB, float pA) { r = pR; g = pG; b = pB; a = pA; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.015686275f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }

		public static Color Lerp(Color pFrom, Color pTo, float pT)
		{
			pT = Mathf.Clamp01(pT);
			return new Color(pFrom.r + (pTo.r - pFrom.r) * pT, pFrom.g + (pTo.g - pFrom.g) * pT, pFrom.b + (pTo.b - pFrom.b) * pT, pFrom.a + (pTo.a - pFrom.a) * pT);
		}

		public static bool operator ==(Color pA, Color pB) { return (Vector4)pA == (Vector4)pB; }
		public static bool operator !=(Color pA, Color pB) { return !(pA == pB); }

		public static implicit operator Vector4(Color pC) { return new Vector4(pC.r, pC.g, pC.b, pC.a); }
	}
}
