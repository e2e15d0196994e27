// Stand-in for UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer (drawing holders; nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_Material;
		bool m_Instanced;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// As in Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_Material = m_Material != null ? new Material(m_Material) : new Material((Shader)null);
					m_Instanced = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_Instanced = true;
			}
		}

		public Material sharedMaterial
		{
			get { return m_Material; }
			set
			{
				m_Material = value;
				m_Instanced = false;
			}
		}

		public bool castShadows { get; set; }

		public bool receiveShadows { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public bool updateWhenOffscreen { get; set; }

		public Mesh sharedMesh { get; set; }

		public Transform[] bones { get; set; }
	}
}
