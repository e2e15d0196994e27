// Stand-in for UnityEngine.Quaternion (rotation value type; Euler order Z, X, Y as in Unity).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		public static Quaternion Euler(Vector3 euler)
		{
			Quaternion qx = AngleAxis(euler.x, 1f, 0f, 0f);
			Quaternion qy = AngleAxis(euler.y, 0f, 1f, 0f);
			Quaternion qz = AngleAxis(euler.z, 0f, 0f, 1f);
			return qy * qx * qz;
		}

		// The angles Euler turns back into this rotation, each in [0, 360).
		public Vector3 eulerAngles
		{
			get
			{
				double ex = Math.Asin(Math.Clamp(2.0 * (w * x - y * z), -1.0, 1.0));
				double ey = Math.Atan2(2.0 * (w * y + x * z), 1.0 - 2.0 * (x * x + y * y));
				double ez = Math.Atan2(2.0 * (w * z + x * y), 1.0 - 2.0 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians)
		{
			float degrees = (float)(radians * 180.0 / Math.PI);
			return degrees < 0f ? degrees + 360f : degrees;
		}

		static Quaternion AngleAxis(float degrees, float ax, float ay, float az)
		{
			double half = degrees * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// The vector turned by the rotation (for the ray picking of turned colliders).
		internal Vector3 Turn(Vector3 v)
		{
			// Unity turns a vector with the operator q * v; here the conjugate stands in for the
			// inverse, so the result is a pure turn only for unit rotations.
			Quaternion r = this * new Quaternion(v.x, v.y, v.z, 0f) * new Quaternion(-x, -y, -z, w);
			return new Vector3(r.x, r.y, r.z);
		}

		internal Quaternion Inverse
		{
			// Unity offers the static Quaternion.Inverse(q) instead; this conjugate is the true
			// inverse only for unit rotations.
			get { return new Quaternion(-x, -y, -z, w); }
		}
	}
}
