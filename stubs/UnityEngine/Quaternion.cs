// Stands in for the engine's Quaternion.
using System;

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
	}
}
