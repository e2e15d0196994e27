// Stand-in for UnityEngine.Matrix4x4 (4x4 matrix value type; only identity is used, as bind poses).
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00;
		public float m11;
		public float m22;
		public float m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}
	}
}
