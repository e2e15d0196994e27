// Stand-in for UnityEngine.Mesh, MeshFilter and BoneWeight (mesh data holders).
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];

		public Vector3[] normals { get; set; } = new Vector3[0];

		public Vector2[] uv { get; set; } = new Vector2[0];

		public Vector2[] uv2 { get; set; } = new Vector2[0];

		public int[] triangles { get; set; } = new int[0];

		public Color[] colors { get; set; }

		public BoneWeight[] boneWeights { get; set; }

		public Matrix4x4[] bindposes { get; set; }

		public void Optimize()
		{
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;

		// As in Unity, reading mesh on a filter without one gives it a new empty mesh.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = new Mesh();
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}
	}

	public struct BoneWeight
	{
		public float weight0 { get; set; }

		public int boneIndex0 { get; set; }
	}
}
