// Stands in for the engine's Vector3.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Vector3
	{
		public const float kEpsilon = 1E-05f;

		public float x;
		public float y;
		public float z;

		public Vector3(float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; }
		public Vector3(float pX, float pY) { x = pX; y = pY; z = 0f; }

		public float this[int pIndex]
		{
			get { switch (pIndex) { case 0: return x; case 1: return y; case 2: return z; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
			set { switch (pIndex) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public void Normalize() { this = Normalize(this); }

		public static Vector3 Normalize(Vector3 pValue)
		{
			float mag = pValue.magnitude;
			return mag > kEpsilon ? pValue / mag : zero;
		}

		public static float Dot(Vector3 pA, Vector3 pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z; }
		public static float Distance(Vector3 pA, Vector3 pB) { return (pA - pB).magnitude; }
		public static Vector3 Scale(Vector3 pA, Vector3 pB) { return new Vector3(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z); }
		public void Scale(Vector3 pScale) { x *= pScale.x; y *= pScale.y; z *= pScale.z; }
		public static Vector3 Min(Vector3 pA, Vector3 pB) { return new Vector3(Math.Min(pA.x, pB.x), Math.Min(pA.y, pB.y), Math.Min(pA.z, pB.z)); }
		public static Vector3 Max(Vector3 pA, Vector3 pB) { return new Vector3(Math.Max(pA.x, pB.x), Math.Max(pA.y, pB.y), Math.Max(pA.z, pB.z)); }

		public static Vector3 Lerp(Vector3 pFrom, Vector3 pTo, float pT)
		{
			pT = Mathf.Clamp01(pT);
			return new Vector3(pFrom.x + (pTo.x - pFrom.x) * pT, pFrom.y + (pTo.y - pFrom.y) * pT, pFrom.z + (pTo.z - pFrom.z) * pT);
		}

		public static Vector3 MoveTowards(Vector3 pCurrent, Vector3 pTarget, float pMaxDistanceDelta)
		{
			Vector3 delta = pTarget - pCurrent;
			float mag = delta.magnitude;
			return mag <= pMaxDistanceDelta || mag == 0f ? pTarget : pCurrent + delta / mag * pMaxDistanceDelta;
		}

		public static Vector3 ClampMagnitude(Vector3 pVector, float pMaxLength)
		{
			return pVector.sqrMagnitude > pMaxLength * pMaxLength ? pVector.normalized * pMaxLength : pVector;
		}

		public static float Angle(Vector3 pFrom, Vector3 pTo)
		{
			return (float)Math.Acos(Mathf.Clamp(Dot(pFrom.normalized, pTo.normalized), -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +(Vector3 pA, Vector3 pB) { return new Vector3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z); }
		public static Vector3 operator -(Vector3 pA, Vector3 pB) { return new Vector3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z); }
		public static Vector3 operator -(Vector3 pA) { return new Vector3(-pA.x, -pA.y, -pA.z); }
		public static Vector3 operator *(Vector3 pA, float pD) { return new Vector3(pA.x * pD, pA.y * pD, pA.z * pD); }
		public static Vector3 operator *(float pD, Vector3 pA) { return new Vector3(pA.x * pD, pA.y * pD, pA.z * pD); }
		public static Vector3 operator /(Vector3 pA, float pD) { return new Vector3(pA.x / pD, pA.y / pD, pA.z / pD); }

		// The engine compares with a small tolerance; Equals stays exact.
		public static bool operator ==(Vector3 pA, Vector3 pB) { return (pA - pB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 pA, Vector3 pB) { return !(pA == pB); }

		public override bool Equals(object pOther)
		{
			return pOther is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}
}
