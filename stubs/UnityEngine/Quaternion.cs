// Stands in for the engine's Quaternion.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static float Dot(Quaternion pA, Quaternion pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w; }

		public static Quaternion AngleAxis(float pAngle, Vector3 pAxis)
		{
			pAxis = pAxis.normalized;
			if (pAxis == Vector3.zero)
				return identity;
			double half = pAngle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(pAxis.x * s, pAxis.y * s, pAxis.z * s, (float)Math.Cos(half));
		}

		// Rotates about z first, then x, then y (degrees).
		public static Quaternion Euler(float pX, float pY, float pZ)
		{
			return AngleAxis(pY, Vector3.up) * AngleAxis(pX, Vector3.right) * AngleAxis(pZ, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 pEuler) { return Euler(pEuler.x, pEuler.y, pEuler.z); }

		// Angles in degrees, each in 0..360, that give this rotation through Euler.
		public Vector3 eulerAngles
		{
			get
			{
				double n = Math.Sqrt(Dot(this, this));
				if (n == 0.0)
					return Vector3.zero;
				double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
				// Elements of the rotation matrix Ry * Rx * Rz: m12 = -sin(ex), m10 = cos(ex) sin(ez),
				// m11 = cos(ex) cos(ez), m02 = cos(ex) sin(ey), m22 = cos(ex) cos(ey).
				double m12 = 2.0 * (qy * qz - qw * qx);
				double m10 = 2.0 * (qx * qy + qw * qz), m11 = 1.0 - 2.0 * (qx * qx + qz * qz);
				double cosX = Math.Sqrt(m10 * m10 + m11 * m11);
				double ex = Math.Atan2(-m12, cosX), ey, ez;
				if (cosX > 1e-6)
				{
					ey = Math.Atan2(2.0 * (qx * qz + qw * qy), 1.0 - 2.0 * (qx * qx + qy * qy));
					ez = Math.Atan2(m10, m11);
				}
				else
				{
					// Gimbal lock: z folds into y (m20 = -sin(ey), m00 = cos(ey) when ez is 0).
					ey = Math.Atan2(-2.0 * (qx * qz - qw * qy), 1.0 - 2.0 * (qy * qy + qz * qz));
					ez = 0.0;
				}
				return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
			}
			set { this = Euler(value); }
		}

		private static float WrapDegrees(double pRadians)
		{
			float degrees = (float)(pRadians * (180.0 / Math.PI)) % 360f;
			if (degrees < 0f)
				degrees += 360f;
			return degrees >= 360f ? 0f : degrees + 0f;
		}

		public static Quaternion Inverse(Quaternion pRotation)
		{
			float n = Dot(pRotation, pRotation);
			return n > 0f ? new Quaternion(-pRotation.x / n, -pRotation.y / n, -pRotation.z / n, pRotation.w / n) : pRotation;
		}

		public static float Angle(Quaternion pA, Quaternion pB)
		{
			return (float)Math.Acos(Math.Min(Math.Abs(Dot(pA, pB)), 1f)) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Lerp(Quaternion pFrom, Quaternion pTo, float pT)
		{
			pT = Mathf.Clamp01(pT);
			float sign = Dot(pFrom, pTo) < 0f ? -1f : 1f;
			return Normalized(new Quaternion(pFrom.x + (sign * pTo.x - pFrom.x) * pT, pFrom.y + (sign * pTo.y - pFrom.y) * pT,
				pFrom.z + (sign * pTo.z - pFrom.z) * pT, pFrom.w + (sign * pTo.w - pFrom.w) * pT));
		}

		public static Quaternion Slerp(Quaternion pFrom, Quaternion pTo, float pT)
		{
			pT = Mathf.Clamp01(pT);
			float dot = Dot(pFrom, pTo);
			if (dot < 0f)
			{
				pTo = new Quaternion(-pTo.x, -pTo.y, -pTo.z, -pTo.w);
				dot = -dot;
			}
			if (dot > 0.9995f)
				return Lerp(pFrom, pTo, pT);
			double theta = Math.Acos(dot), s = Math.Sin(theta);
			float a = (float)(Math.Sin((1 - pT) * theta) / s), b = (float)(Math.Sin(pT * theta) / s);
			return new Quaternion(pFrom.x * a + pTo.x * b, pFrom.y * a + pTo.y * b, pFrom.z * a + pTo.z * b, pFrom.w * a + pTo.w * b);
		}

		private static Quaternion Normalized(Quaternion pQ)
		{
			float n = (float)Math.Sqrt(Dot(pQ, pQ));
			return n > 0f ? new Quaternion(pQ.x / n, pQ.y / n, pQ.z / n, pQ.w / n) : identity;
		}

		public static Quaternion operator *(Quaternion pA, Quaternion pB)
		{
			return new Quaternion(
				pA.w * pB.x + pA.x * pB.w + pA.y * pB.z - pA.z * pB.y,
				pA.w * pB.y + pA.y * pB.w + pA.z * pB.x - pA.x * pB.z,
				pA.w * pB.z + pA.z * pB.w + pA.x * pB.y - pA.y * pB.x,
				pA.w * pB.w - pA.x * pB.x - pA.y * pB.y - pA.z * pB.z);
		}

		public static Vector3 operator *(Quaternion pQ, Vector3 pV)
		{
			float xx = pQ.x * pQ.x, yy = pQ.y * pQ.y, zz = pQ.z * pQ.z;
			float xy = pQ.x * pQ.y, xz = pQ.x * pQ.z, yz = pQ.y * pQ.z;
			float wx = pQ.w * pQ.x, wy = pQ.w * pQ.y, wz = pQ.w * pQ.z;
			return new Vector3(
				(1f - 2f * (yy + zz)) * pV.x + 2f * (xy - wz) * pV.y + 2f * (xz + wy) * pV.z,
				2f * (xy + wz) * pV.x + (1f - 2f * (xx + zz)) * pV.y + 2f * (yz - wx) * pV.z,
				2f * (xz - wy) * pV.x + 2f * (yz + wx) * pV.y + (1f - 2f * (xx + yy)) * pV.z);
		}

		public static bool operator ==(Quaternion pA, Quaternion pB) { return Dot(pA, pB) > 0.999999f; }
		public static bool operator !=(Quaternion pA, Quaternion pB) { return !(pA == pB); }

		public override bool Equals(object pOther) { return pOther is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
