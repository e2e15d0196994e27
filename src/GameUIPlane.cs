/*
 * Builds and refreshes a single textured quad for a UI sprite. The sprite name is looked up in the
 * atlas data, which supplies the quad's pixel size, its UV rectangle within the material and its
 * material path. InitMesh makes sure a MeshRenderer and a MeshFilter exist. UpdateMesh calls it,
 * then rewrites vertices, per-vertex color properties and UVs, and is run from Awake, Reset and
 * both SetTexture overloads. Changes to scale, cutout or color-property fields show only after the
 * next UpdateMesh.
 */
using UnityEngine;

public class GameUIPlane : MonoBehaviour
{
    public bool IsOverlay = false;
    protected MeshRenderer m_MeshRenderer = null;
    protected MeshFilter m_MeshFilter = null;

    [HideInInspector]
    public Texture2D m_Texture = null;
    [HideInInspector]
    public Vector2 m_Scale = new Vector2(1.0f, 1.0f);

    [HideInInspector]
    public bool m_FlipHorizontal = false;
    [HideInInspector]
    public bool m_FlipVertical = false;
    /// <summary>
    /// Insets from the left, top, right and bottom edges, stored in x, y, z and w, in texture
    /// pixels before scaling; the UVs are trimmed by the same amounts.
    /// </summary>
    [HideInInspector]
    public Vector4 m_Cutout = new Vector4(0.0f, 0.0f, 0.0f, 0.0f); 

    /// <summary>
    /// UVs are found by dividing atlas pixel coordinates by this size, so atlas positions are read
    /// as positions on a 512 by 512 texture.
    /// </summary>
    protected Vector2 m_MaterialSize = new Vector2(512.0f, 512.0f);
    protected Vector2 m_TextureSize = new Vector2(0.0f, 0.0f);

    public string m_TextureName = string.Empty;
    [HideInInspector]
    public Vector3 m_ColorProperties = new Vector3(1.0f, 0.0f, 1.0f);

    public Vector2 TextureSize
    {
        get
        {
            return m_TextureSize;
        }
    }

    protected Mesh m_Mesh = null;

    public void InitMesh()
    {
        m_MeshRenderer = gameObject.GetComponent<MeshRenderer>();

        if (m_MeshRenderer == null)
        {
            m_MeshRenderer = gameObject.AddComponent<MeshRenderer>() as MeshRenderer;
            m_MeshRenderer.castShadows = false;
            m_MeshRenderer.receiveShadows = false;
        }

        m_MeshFilter = gameObject.GetComponent<MeshFilter>();
        if (m_MeshFilter == null)
        {
            m_MeshFilter = gameObject.AddComponent<MeshFilter>() as MeshFilter;
        }

        // When no name was entered, a texture assigned in the Inspector supplies it.
        if (m_TextureName.Length == 0 && m_Texture != null)
        {
            m_TextureName = m_Texture.name;
        }
    }

    public void Awake()
    {
        UpdateMesh();
    }

    void Reset()
    {
        UpdateMesh();
    }

    public void SetTexture(Texture2D texture)
    {
        InitMesh();

        m_Texture = texture;
        // The name is taken from the texture asset, so the atlas entry must carry the same name
        // for a size to be found.
        m_TextureName = m_Texture.name;
        
        GameUIAtlasData data = GameUIAtlasManager.FindAtlasData(m_TextureName);
        if( data != null)
        {
            m_TextureSize = new Vector2(data.Width, data.Height);
        }

        UpdateMesh();
    }

    public void SetTexture(string textureName)
    {

        InitMesh();
        
        m_TextureName = textureName;
        GameUIAtlasData data = GameUIAtlasManager.FindAtlasData(m_TextureName);
        if (data != null)
        {
            m_TextureSize = new Vector2(data.Width, data.Height);
        }

        UpdateMesh();

    }

    public virtual void UpdateMesh()
    {
        InitMesh();

        GameUIAtlasData atlasData = GameUIAtlasManager.FindAtlasData(m_TextureName);
        
        if (atlasData != null)
        {
            m_TextureSize = new Vector2(atlasData.Width, atlasData.Height);
        }

        // When the filter already holds a mesh it is reused, and its existing arrays are edited
        // rather than reallocated.
        m_Mesh = m_MeshFilter.sharedMesh;

        if (m_Mesh == null)
        {
            m_Mesh = new Mesh();
            // Vertices 0 and 1 are the top corners and 2 and 3 the bottom ones, centred on the
            // origin; for example, a 64 by 32 sprite at scale 1 spans x from -32 to 32 and y from
            // 16 to -16.
            m_Mesh.vertices = new Vector3[4] { new Vector3((0 - m_TextureSize.x * 0.5f + m_Cutout.x) * m_Scale.x, (m_TextureSize.y * 0.5f) * m_Scale.y, 0),
                new Vector3((m_TextureSize.x * 0.5f - m_Cutout.z) * m_Scale.x, (m_TextureSize.y * 0.5f) * m_Scale.y, 0),
                new Vector3((0 - m_TextureSize.x * 0.5f + m_Cutout.x) * m_Scale.x, (0 - m_TextureSize.y * 0.5f) * m_Scale.y, 0),
                new Vector3((m_TextureSize.x * 0.5f - m_Cutout.z) * m_Scale.x, (0 - m_TextureSize.y * 0.5f) * m_Scale.y, 0)
            };
            // Two triangles, 0-1-2 and 2-1-3, cover the quad.
            m_Mesh.triangles = new int[6] { 0, 1, 2, 2, 1, 3 };
            m_Mesh.normals = GameUIUtility.CreateColorPropertiesList(null, m_ColorProperties, 4);
            m_Mesh.uv = new Vector2[4]{ new Vector2(0, 1), new Vector2(1, 1),
                new Vector2(0, 0), new Vector2(1, 0)};
            m_Mesh.uv2 = GameUIUtility.CreateProgressPropertyList(null, m_ColorProperties, 4);
        }
        else
        {
            Vector3[] verts = m_Mesh.vertices; 
            verts[0].Set((0 - m_TextureSize.x * 0.5f + m_Cutout.x) * m_Scale.x, (m_TextureSize.y * 0.5f - m_Cutout.y) * m_Scale.y, 0);
            verts[1].Set((m_TextureSize.x * 0.5f - m_Cutout.z) * m_Scale.x, (m_TextureSize.y * 0.5f - m_Cutout.y) * m_Scale.y, 0);
            verts[2].Set((0 - m_TextureSize.x * 0.5f + m_Cutout.x) * m_Scale.x, (0 - m_TextureSize.y * 0.5f + m_Cutout.w) * m_Scale.y, 0);
            verts[3].Set((m_TextureSize.x * 0.5f - m_Cutout.z) * m_Scale.x, (0 - m_TextureSize.y * 0.5f + m_Cutout.w) * m_Scale.y, 0);
            m_Mesh.vertices = verts;

			Vector3[] colors = GameUIUtility.CreateColorPropertiesList(m_Mesh.normals, m_ColorProperties, 4);
			m_Mesh.normals = colors;

			Vector2[] colors2 = GameUIUtility.CreateProgressPropertyList(m_Mesh.uv2, m_ColorProperties, 4);
			m_Mesh.uv2 = colors2;
        }
        
        /// UV 조정
        if (atlasData != null)
        {
            Vector2[] uvs = m_Mesh.uv;
            // Atlas Top counts down from the texture's top edge while UV v counts up, hence the 1
            // minus. For example, Left 64 and Width 32 on a 512 material give u from 0.125 to
            // 0.1875.
            uvs[0].Set((atlasData.Left + m_Cutout.x) / m_MaterialSize.x, 1 - (atlasData.Top + m_Cutout.y) / m_MaterialSize.y);
            uvs[1].Set((atlasData.Left + atlasData.Width - m_Cutout.z) / m_MaterialSize.x, 1- (atlasData.Top + m_Cutout.y) / m_MaterialSize.y);
            uvs[2].Set((atlasData.Left + m_Cutout.x) / m_MaterialSize.x, 1 -(atlasData.Top + atlasData.Height - m_Cutout.w) / m_MaterialSize.y);
            uvs[3].Set((atlasData.Left + atlasData.Width - m_Cutout.z) / m_MaterialSize.x, 1 - (atlasData.Top + atlasData.Height - m_Cutout.w) / m_MaterialSize.y);
            m_Mesh.uv = uvs;

            m_TextureSize = new Vector2(atlasData.Width, atlasData.Height);

            /// UV 조정 후 머터리얼을 세팅한다.
            string materialPath = atlasData.MaterialPath;
            if (IsOverlay)
            {
                // Overlay planes load a sibling material whose path ends in _Overlay.
                materialPath = materialPath + "_Overlay";
            }
            // The material is set only when an atlas entry was found; otherwise the renderer keeps
            // the material it already has.
            m_MeshRenderer.material = Resources.Load(materialPath, typeof(Material)) as Material;           
        }

        // The mesh is assigned back so that a newly created mesh reaches the filter.
        m_MeshFilter.sharedMesh = m_Mesh;
    }
}
