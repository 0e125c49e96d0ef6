// Stands in for the engine's Vector2.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float pX, float pY) { x = pX; y = pY; }

		public float this[int pIndex]
		{
			get { switch (pIndex) { case 0: return x; case 1: return y; default: throw new IndexOutOfRangeException("Invalid Vector2 index!"); } }
			set { switch (pIndex) { case 0: x = value; break; case 1: y = value; break; default: throw new IndexOutOfRangeException("Invalid Vector2 index!"); } }
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 down { get { return new Vector2(0f, -1f); } }
		public static Vector2 left { get { return new Vector2(-1f, 0f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public Vector2 normalized
		{
			get
			{
				float mag = magnitude;
				return mag > 1E-05f ? this / mag : zero;
			}
		}

		public void Normalize() { this = normalized; }

		public static float Dot(Vector2 pA, Vector2 pB) { return pA.x * pB.x + pA.y * pB.y; }
		public static float Distance(Vector2 pA, Vector2 pB) { return (pA - pB).magnitude; }
		public static Vector2 Scale(Vector2 pA, Vector2 pB) { return new Vector2(pA.x * pB.x, pA.y * pB.y); }
		public void Scale(Vector2 pScale) { x *= pScale.x; y *= pScale.y; }
		public static Vector2 Min(Vector2 pA, Vector2 pB) { return new Vector2(Math.Min(pA.x, pB.x), Math.Min(pA.y, pB.y)); }
		public static Vector2 Max(Vector2 pA, Vector2 pB) { return new Vector2(Math.Max(pA.x, pB.x), Math.Max(pA.y, pB.y)); }

		public static Vector2 Lerp(Vector2 pFrom, Vector2 pTo, float pT)
		{
			pT = Mathf.Clamp01(pT);
			return new Vector2(pFrom.x + (pTo.x - pFrom.x) * pT, pFrom.y + (pTo.y - pFrom.y) * pT);
		}

		public static Vector2 MoveTowards(Vector2 pCurrent, Vector2 pTarget, float pMaxDistanceDelta)
		{
			Vector2 delta = pTarget - pCurrent;
			float mag = delta.magnitude;
			return mag <= pMaxDistanceDelta || mag == 0f ? pTarget : pCurrent + delta / mag * pMaxDistanceDelta;
		}

		public static Vector2 ClampMagnitude(Vector2 pVector, float pMaxLength)
		{
			return pVector.sqrMagnitude > pMaxLength * pMaxLength ? pVector.normalized * pMaxLength : pVector;
		}

		public static float Angle(Vector2 pFrom, Vector2 pTo)
		{
			return (float)Math.Acos(Mathf.Clamp(Dot(pFrom.normalized, pTo.normalized), -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector2 operator +(Vector2 pA, Vector2 pB) { return new Vector2(pA.x + pB.x, pA.y + pB.y); }
		public static Vector2 operator -(Vector2 pA, Vector2 pB) { return new Vector2(pA.x - pB.x, pA.y - pB.y); }
		public static Vector2 operator -(Vector2 pA) { return new Vector2(-pA.x, -pA.y); }
		public static Vector2 operator *(Vector2 pA, float pD) { return new Vector2(pA.x * pD, pA.y * pD); }
		public static Vector2 operator *(float pD, Vector2 pA) { return new Vector2(pA.x * pD, pA.y * pD); }
		public static Vector2 operator /(Vector2 pA, float pD) { return new Vector2(pA.x / pD, pA.y / pD); }

		// The engine compares with a small tolerance; Equals stays exact.
		public static bool operator ==(Vector2 pA, Vector2 pB) { return (pA - pB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 pA, Vector2 pB) { return !(pA == pB); }

		public static implicit operator Vector2(Vector3 pV) { return new Vector2(pV.x, pV.y); }
		public static implicit operator Vector3(Vector2 pV) { return new Vector3(pV.x, pV.y, 0f); }

		public override bool Equals(object pOther) { return pOther is Vector2 v && x.Equals(v.x) && y.Equals(v.y); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}
}
