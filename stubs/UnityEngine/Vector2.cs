// Stands in for the engine's Vector2.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Vector2, it has no magnitude, normalized, Dot or Distance.
	/// </summary>
	[Serializable]
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float pX, float pY) { x = pX; y = pY; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }

		public static Vector2 Lerp(Vector2 pFrom, Vector2 pTo, float pT)
		{
			pT = Mathf.Clamp01(pT);
			return new Vector2(pFrom.x + (pTo.x - pFrom.x) * pT, pFrom.y + (pTo.y - pFrom.y) * pT);
		}

		public static Vector2 operator +(Vector2 pA, Vector2 pB) { return new Vector2(pA.x + pB.x, pA.y + pB.y); }
		public static Vector2 operator -(Vector2 pA, Vector2 pB) { return new Vector2(pA.x - pB.x, pA.y - pB.y); }
		public static Vector2 operator *(Vector2 pA, float pD) { return new Vector2(pA.x * pD, pA.y * pD); }
		public static Vector2 operator /(Vector2 pA, float pD) { return new Vector2(pA.x / pD, pA.y / pD); }

		// The engine compares with a small tolerance; Equals stays exact.
		public static bool operator ==(Vector2 pA, Vector2 pB) { return (pA - pB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 pA, Vector2 pB) { return !(pA == pB); }

		public static implicit operator Vector2(Vector3 pV) { return new Vector2(pV.x, pV.y); }
		public static implicit operator Vector3(Vector2 pV) { return new Vector3(pV.x, pV.y, 0f); }
	}
}
