// Stand-in for UnityEngine.Material and Shader (material holders; values are kept, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			color = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
			m_Properties = new Dictionary<string, object>(source.m_Properties);
		}

		public Shader shader { get; set; }

		public Color color { get; set; }

		public Texture mainTexture { get; set; }

		public Vector2 mainTextureScale { get; set; }

		public void SetFloat(string propertyName, float value)
		{
			m_Properties[propertyName] = value;
		}

		public void SetColor(string propertyName, Color value)
		{
			m_Properties[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			m_Properties[propertyName] = value;
		}

		public void SetVector(string propertyName, Vector4 value)
		{
			m_Properties[propertyName] = value;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string shaderName)
		{
			// A new shader comes back for any name, so this stub never gives null; Unity gives
			// null for a shader it cannot find.
			Shader shader = new Shader();
			shader.name = shaderName;
			return shader;
		}
	}
}
