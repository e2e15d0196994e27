/*
 * Builds a UI panel mesh of three side-by-side cells, with vertices 0–3 in one row and 4–7 in the
 * other and a triangle pair spanning each neighbouring column. UpdateMesh creates the mesh on its
 * first call. Later calls pass the existing vertex, normal and uv2 arrays back into the
 * GameUIUtility helpers and assign the results. Texture UVs and the material are only updated when
 * atlas data is found for m_TextureName.
 */
using UnityEngine;
public class GameUI3DividedPlane : GameUIPlane
{
    [HideInInspector]
    public Vector2 m_BorderWidth = new Vector2(0.0f, 0.0f);

    [HideInInspector]
    public Vector2 m_Width = new Vector2(0.0f, 0.0f);

    public override void UpdateMesh()
    {
        // Mesh 정보 초기화.
        InitMesh();

        //아틀라스 정보 
        GameUIAtlasData data = GameUIAtlasManager.FindAtlasData( m_TextureName );
        if( data != null)
        {
            // The atlas size is only used for vertex layout when no m_Texture is assigned; the
            // texture's own size takes priority.
            m_TextureSize = new Vector2( data.Width, data.Height );
        }

        //메시 Filter에서 현재 이 UI 패널이 사용중인 Mesh Data를 가져온다.
        m_Mesh = m_MeshFilter.sharedMesh;

        if (m_Mesh == null)
        {
            //Mesh를 처음 생성하는 것이라면.
            m_Mesh = new Mesh();

            //size 값을 바탕으로. 새로 Mesh Data를 생성한다.
            m_Mesh.vertices = GameUIUtility.Create3DividedVertices( null, m_BorderWidth, m_Scale, (m_Texture != null) ? new Vector2(m_Texture.width, m_Texture.height) : (Vector2)m_TextureSize, m_Width);

            //폴리곤 방향.
            m_Mesh.triangles = new int[] { 0, 1, 4, 1, 5, 4, 1, 2, 5, 2, 6, 5, 2, 3, 6, 3, 7, 6 };

            // Normals and uv2 are filled from m_ColorProperties for all 8 vertices, not from the
            // geometry.
            m_Mesh.normals = GameUIUtility.CreateColorPropertiesList(null, m_ColorProperties, 8); 
            // UVs start at zero and only get real values in the atlas branch below.
            m_Mesh.uv = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };
            m_Mesh.uv2 = GameUIUtility.CreateProgressPropertyList(null, m_ColorProperties, 8); 
        }
        else
        {
            //기존에 생성된 Mesh를 수정하는 것이라면.
            Vector3[] vertices = GameUIUtility.Create3DividedVertices(m_Mesh.vertices, m_BorderWidth, m_Scale, (m_Texture != null) ? new Vector2(m_Texture.width, m_Texture.height) : (Vector2)m_TextureSize, m_Width);
            m_Mesh.vertices = vertices;

            Vector3[] normals = GameUIUtility.CreateColorPropertiesList(m_Mesh.normals, m_ColorProperties, 8);
            m_Mesh.normals = normals;
           
            Vector2[] progressList = GameUIUtility.CreateProgressPropertyList(m_Mesh.uv2, m_ColorProperties, 8); 
            m_Mesh.uv2 = progressList; 
        }

        // Without atlas data the UVs and the current material are left unchanged.
        if( data != null)
        {
            //3분할 UV 를 업데이트.
            Vector2[] uvs = GameUIUtility.Create3DividedUV(m_Mesh.uv, data, m_BorderWidth, m_MaterialSize);
            m_Mesh.uv = uvs;

            //머터리얼 교체.
            string materialPath = data.MaterialPath;

            if (IsOverlay == true)
            {
                // Overlay panels load the material of the same path with an "_Overlay" suffix.
                materialPath += "_Overlay";
            }

            m_MeshRenderer.material = Resources.Load(materialPath, typeof(Material)) as Material;
        }


        // Assigning back makes the filter use the mesh created on the first call.
        m_MeshFilter.sharedMesh = m_Mesh;
    }
}
