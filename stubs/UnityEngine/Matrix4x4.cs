// Stands in for the engine's Matrix4x4.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public float this[int pRow, int pColumn]
		{
			get { return this[pRow + pColumn * 4]; }
			set { this[pRow + pColumn * 4] = value; }
		}

		// Column-major index, as the engine counts.
		public float this[int pIndex]
		{
			get
			{
				switch (pIndex)
				{
					case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
					case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
					case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
					case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (pIndex)
				{
					case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
					case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
					case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
					case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		// Translation * rotation * scale.
		public static Matrix4x4 TRS(Vector3 pPosition, Quaternion pRotation, Vector3 pScale)
		{
			Vector3 cx = pRotation * new Vector3(pScale.x, 0f, 0f);
			Vector3 cy = pRotation * new Vector3(0f, pScale.y, 0f);
			Vector3 cz = pRotation * new Vector3(0f, 0f, pScale.z);
			return new Matrix4x4
			{
				m00 = cx.x, m10 = cx.y, m20 = cx.z,
				m01 = cy.x, m11 = cy.y, m21 = cy.z,
				m02 = cz.x, m12 = cz.y, m22 = cz.z,
				m03 = pPosition.x, m13 = pPosition.y, m23 = pPosition.z, m33 = 1f
			};
		}

		public static Matrix4x4 Scale(Vector3 pScale)
		{
			return new Matrix4x4 { m00 = pScale.x, m11 = pScale.y, m22 = pScale.z, m33 = 1f };
		}

		// Orthographic projection onto the -1..1 cube; the camera looks down its -z.
		public static Matrix4x4 Ortho(float pLeft, float pRight, float pBottom, float pTop, float pZNear, float pZFar)
		{
			return new Matrix4x4
			{
				m00 = 2f / (pRight - pLeft), m03 = -(pRight + pLeft) / (pRight - pLeft),
				m11 = 2f / (pTop - pBottom), m13 = -(pTop + pBottom) / (pTop - pBottom),
				m22 = -2f / (pZFar - pZNear), m23 = -(pZFar + pZNear) / (pZFar - pZNear),
				m33 = 1f
			};
		}

		// Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero.
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++)
						a[i, j] = this[i, j];
					a[i, 4 + i] = 1.0;
				}
				for (int c = 0; c < 4; c++)
				{
					int pivot = c;
					for (int r = c + 1; r < 4; r++)
						if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c]))
							pivot = r;
					if (Math.Abs(a[pivot, c]) < 1e-12)
						return zero;
					for (int j = 0; j < 8; j++)
					{
						double t = a[c, j];
						a[c, j] = a[pivot, j];
						a[pivot, j] = t;
					}
					double d = a[c, c];
					for (int j = 0; j < 8; j++)
						a[c, j] /= d;
					for (int r = 0; r < 4; r++)
					{
						if (r == c || a[r, c] == 0.0)
							continue;
						double f = a[r, c];
						for (int j = 0; j < 8; j++)
							a[r, j] -= f * a[c, j];
					}
				}
				Matrix4x4 result = new Matrix4x4();
				for (int i = 0; i < 4; i++)
					for (int j = 0; j < 4; j++)
						result[i, j] = (float)a[i, 4 + j];
				return result;
			}
		}

		public Vector3 MultiplyPoint(Vector3 pPoint)
		{
			Vector3 p = MultiplyPoint3x4(pPoint);
			float w = m30 * pPoint.x + m31 * pPoint.y + m32 * pPoint.z + m33;
			return p / w;
		}

		public Vector3 MultiplyPoint3x4(Vector3 pPoint)
		{
			return MultiplyVector(pPoint) + new Vector3(m03, m13, m23);
		}

		public Vector3 MultiplyVector(Vector3 pVector)
		{
			return new Vector3(
				m00 * pVector.x + m01 * pVector.y + m02 * pVector.z,
				m10 * pVector.x + m11 * pVector.y + m12 * pVector.z,
				m20 * pVector.x + m21 * pVector.y + m22 * pVector.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 pA, Matrix4x4 pB)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					r[i, j] = pA[i, 0] * pB[0, j] + pA[i, 1] * pB[1, j] + pA[i, 2] * pB[2, j] + pA[i, 3] * pB[3, j];
			return r;
		}
	}
}
