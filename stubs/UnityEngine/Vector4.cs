// Stands in for the engine's Vector4.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }
		public Vector4(float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; w = 0f; }

		public float this[int pIndex]
		{
			get { switch (pIndex) { case 0: return x; case 1: return y; case 2: return z; case 3: return w; default: throw new IndexOutOfRangeException("Invalid Vector4 index!"); } }
			set { switch (pIndex) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; case 3: w = value; break; default: throw new IndexOutOfRangeException("Invalid Vector4 index!"); } }
		}

		public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
		public static Vector4 one { get { return new Vector4(1f, 1f, 1f, 1f); } }

		public float sqrMagnitude { get { return Dot(this, this); } }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

		public Vector4 normalized
		{
			get
			{
				float mag = magnitude;
				return mag > 1E-05f ? this / mag : zero;
			}
		}

		public void Normalize() { this = normalized; }

		public static float Dot(Vector4 pA, Vector4 pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w; }
		public static float Distance(Vector4 pA, Vector4 pB) { return (pA - pB).magnitude; }
		public static Vector4 Scale(Vector4 pA, Vector4 pB) { return new Vector4(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z, pA.w * pB.w); }
		public static Vector4 Min(Vector4 pA, Vector4 pB) { return new Vector4(Math.Min(pA.x, pB.x), Math.Min(pA.y, pB.y), Math.Min(pA.z, pB.z), Math.Min(pA.w, pB.w)); }
		public static Vector4 Max(Vector4 pA, Vector4 pB) { return new Vector4(Math.Max(pA.x, pB.x), Math.Max(pA.y, pB.y), Math.Max(pA.z, pB.z), Math.Max(pA.w, pB.w)); }

		public static Vector4 Lerp(Vector4 pFrom, Vector4 pTo, float pT)
		{
			return pFrom + (pTo - pFrom) * Mathf.Clamp01(pT);
		}

		public static Vector4 MoveTowards(Vector4 pCurrent, Vector4 pTarget, float pMaxDistanceDelta)
		{
			Vector4 delta = pTarget - pCurrent;
			float mag = delta.magnitude;
			return mag <= pMaxDistanceDelta || mag == 0f ? pTarget : pCurrent + delta / mag * pMaxDistanceDelta;
		}

		public static Vector4 operator +(Vector4 pA, Vector4 pB) { return new Vector4(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z, pA.w + pB.w); }
		public static Vector4 operator -(Vector4 pA, Vector4 pB) { return new Vector4(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z, pA.w - pB.w); }
		public static Vector4 operator -(Vector4 pA) { return new Vector4(-pA.x, -pA.y, -pA.z, -pA.w); }
		public static Vector4 operator *(Vector4 pA, float pD) { return new Vector4(pA.x * pD, pA.y * pD, pA.z * pD, pA.w * pD); }
		public static Vector4 operator *(float pD, Vector4 pA) { return new Vector4(pA.x * pD, pA.y * pD, pA.z * pD, pA.w * pD); }
		public static Vector4 operator /(Vector4 pA, float pD) { return new Vector4(pA.x / pD, pA.y / pD, pA.z / pD, pA.w / pD); }

		// The engine compares with a small tolerance; Equals stays exact.
		public static bool operator ==(Vector4 pA, Vector4 pB) { return (pA - pB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector4 pA, Vector4 pB) { return !(pA == pB); }

		public static implicit operator Vector4(Vector3 pV) { return new Vector4(pV.x, pV.y, pV.z, 0f); }
		public static implicit operator Vector3(Vector4 pV) { return new Vector3(pV.x, pV.y, pV.z); }
		public static implicit operator Vector4(Vector2 pV) { return new Vector4(pV.x, pV.y, 0f, 0f); }
		public static implicit operator Vector2(Vector4 pV) { return new Vector2(pV.x, pV.y); }

		public override bool Equals(object pOther) { return pOther is Vector4 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z) && w.Equals(v.w); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
