// Stand-in for UnityEngine.Matrix4x4 (Unity 4), written from the game's callers.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = m.m11 = m.m22 = m.m33 = 1f;
				return m;
			}
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 c0 = q * new Vector3(s.x, 0f, 0f);
			Vector3 c1 = q * new Vector3(0f, s.y, 0f);
			Vector3 c2 = q * new Vector3(0f, 0f, s.z);
			return FromRows(new float[] { c0.x, c1.x, c2.x, pos.x, c0.y, c1.y, c2.y, pos.y, c0.z, c1.z, c2.z, pos.z, 0f, 0f, 0f, 1f });
		}

		// Gauss-Jordan elimination with partial pivoting; a singular matrix gives all zeros.
		public Matrix4x4 inverse
		{
			get
			{
				float[] a = { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
				float[] b = { 1f, 0f, 0f, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f };
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int r = c + 1; r < 4; r++)
					{
						if (Mathf.Abs(a[r * 4 + c]) > Mathf.Abs(a[p * 4 + c]))
						{
							p = r;
						}
					}
					if (a[p * 4 + c] == 0f)
					{
						return new Matrix4x4();
					}
					for (int k = 0; k < 4; k++)
					{
						float t = a[c * 4 + k]; a[c * 4 + k] = a[p * 4 + k]; a[p * 4 + k] = t;
						t = b[c * 4 + k]; b[c * 4 + k] = b[p * 4 + k]; b[p * 4 + k] = t;
					}
					float d = a[c * 4 + c];
					for (int k = 0; k < 4; k++)
					{
						a[c * 4 + k] /= d;
						b[c * 4 + k] /= d;
					}
					for (int r = 0; r < 4; r++)
					{
						float f = a[r * 4 + c];
						if (r != c && f != 0f)
						{
							for (int k = 0; k < 4; k++)
							{
								a[r * 4 + k] -= f * a[c * 4 + k];
								b[r * 4 + k] -= f * b[c * 4 + k];
							}
						}
					}
				}
				return FromRows(b);
			}
		}

		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		static Matrix4x4 FromRows(float[] e)
		{
			Matrix4x4 m;
			m.m00 = e[0]; m.m01 = e[1]; m.m02 = e[2]; m.m03 = e[3];
			m.m10 = e[4]; m.m11 = e[5]; m.m12 = e[6]; m.m13 = e[7];
			m.m20 = e[8]; m.m21 = e[9]; m.m22 = e[10]; m.m23 = e[11];
			m.m30 = e[12]; m.m31 = e[13]; m.m32 = e[14]; m.m33 = e[15];
			return m;
		}
	}
}
