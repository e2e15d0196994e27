/*
 * Builds a flat mesh from a texture split at u = m_UVRatio into two strips, with a gap of m_CutPos
 * between them, and shows it with an alpha-blended material. Awake passes m_Texture to
 * CutTheTeamGroupImage. That method ensures a renderer and a filter exist, lays out eight vertices
 * along the top and bottom edges at one unit per pixel, and assigns the mesh. ResetMesh recomputes
 * the same positions from the stored width and height, so changes to m_UVRatio or m_CutPos can be
 * applied after the mesh is built.
 */
using UnityEngine;

public class TeamGroupMaker : MonoBehaviour {
	
	/// <summary>
	/// Split point in texture space. The left strip maps u 0 to m_UVRatio and the right strip maps
	/// m_UVRatio to 1.
	/// </summary>
	public float m_UVRatio;
	/// <summary>
	/// Width of the middle strip at the split. All its UVs sit at u = m_UVRatio, so it stretches
	/// that one texture column across the gap.
	/// </summary>
	public float m_CutPos;
	public Texture m_Texture;
	
	public MeshRenderer m_MeshRenderer;
	public MeshFilter m_MeshFilter;
	
	/// <summary>
	/// Set by CutTheTeamGroupImage and read again by ResetMesh.
	/// </summary>
	float width;
	float height;
	
	void Awake () {
		CutTheTeamGroupImage(m_Texture);
	}
	
	/// <summary>
	/// Finds or adds the renderer and the filter. Shadows are switched off only on a renderer that
	/// is added here.
	/// </summary>
	void InitTexture()
	{
		m_MeshRenderer = this.gameObject.GetComponent<MeshRenderer>();
		
		if(m_MeshRenderer == null)
		{
			m_MeshRenderer = this.gameObject.AddComponent<MeshRenderer>();
			
			m_MeshRenderer.castShadows = false;
			m_MeshRenderer.receiveShadows = false;
		}
		
		m_MeshFilter = this.gameObject.GetComponent<MeshFilter>();
		
		if(m_MeshFilter == null)
		{
			m_MeshFilter = this.gameObject.AddComponent<MeshFilter>();
		}
	}
	
	public void SetTexture_Resources(Texture texture)
	{		
		Mesh mesh = new Mesh();
		
		Vector3[] vertices = new Vector3[4];
		Vector3[] normals = new Vector3[4];
		Vector2[] uv = new Vector2[4];
		int[] tri = new int[6] {0, 1, 2, 2,1,3} ;
		
		float width = texture.width;
		float height = texture.height;
		
		vertices[0] = new Vector3(-width/2, height/2, 0);
		vertices[1] = new Vector3(width/2, height/2, 0);
		vertices[2] = new Vector3(-width/2, -height/2, 0);
		vertices[3] = new Vector3(width/2, -height/2, 0);
		
		uv[0] = new Vector2(0.0f, 1.0f);
		uv[1] = new Vector2(1.0f, 1.0f);
		uv[2] = new Vector2(0.0f, 0.0f);
		uv[3] = new Vector2(1.0f, 0.0f);
		
		for(int i=0; i<vertices.Length; i++)
			normals[i] = Vector3.forward;
		
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = tri;
		mesh.normals = normals;
	}
	
	public void CutTheTeamGroupImage(Texture texture)
	{
		InitTexture();
		
		// m_Texture is filled only when it is unset, but the mesh size always comes from the
		// texture parameter.
		if(m_Texture == null)
		{
			m_Texture = texture;
		}
		
		Mesh mesh = new Mesh();
		
		Vector3[] vertices = new Vector3[8];
		Vector2[] uv = new Vector2[8];
		Vector3[] normals = new Vector3[8];
		
		
		this.width = texture.width;
		this.height = texture.height;
		
		// Top row is 0 to 3 and bottom row is 4 to 7. Each pair of triangles covers one strip:
		// left (0,1,5,4), middle (1,2,6,5) and right (2,3,7,6).
		int[] tri = new int[18] 
		{	//front
			0, 1, 5, 0, 5, 4,
			//middle
			1, 2, 6, 1, 6, 5,
			//last
			2, 3, 7, 2, 7, 6
		} ;

		
		// First line
		uv[0] = new Vector2(0, 1);
		uv[1] = new Vector2(m_UVRatio,1);
		uv[2] = new Vector2(m_UVRatio,1);
		uv[3] = new Vector2(1,1);

		//Second Line
		uv[4] = new Vector2(0,0);
		uv[5] = new Vector2(m_UVRatio,0);
		uv[6] = new Vector2(m_UVRatio,0);
		uv[7] = new Vector2(1,0);
		
		for(int i=0; i<normals.Length; i++)
			normals[i] = Vector3.forward;
		
		vertices[3] = new Vector3(width/2, height/2, 0);
		vertices[7] = new Vector3(width/2, -height/2, 0);
		
		// Example: with width 200, m_UVRatio 0.25 and m_CutPos 30, x runs 100, -50, -80, -130; the
		// right quad is 150 wide and the left quad is 50 wide.
		vertices[2] = new Vector3((width/2)-(width*(1-m_UVRatio)), height/2, 0);
		vertices[6] = new Vector3((width/2)-(width*(1-m_UVRatio)), -height/2, 0);
		
		vertices[1] = new Vector3((width/2)-(width*(1-m_UVRatio))-m_CutPos , height/2, 0);
		vertices[5] = new Vector3((width/2)-(width*(1-m_UVRatio))-m_CutPos , -height/2, 0);

		vertices[0] = new Vector3(vertices[1].x - (width*m_UVRatio),height/2,0);		
		vertices[4] = new Vector3(vertices[1].x - (width*m_UVRatio),-height/2,0);
		
	
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = tri;
		// A material is created only when the renderer has none. The texture is set only when the
		// material has none, so a texture already on the material is kept while the geometry uses
		// the parameter's size.
		if(m_MeshRenderer.sharedMaterial == null)
		{
			m_MeshRenderer.sharedMaterial = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
		}
		
		if(m_MeshRenderer.sharedMaterial.mainTexture == null)
		{
			m_MeshRenderer.sharedMaterial.mainTexture = texture;
		}
		
		m_MeshFilter.mesh = mesh;
	}
	
	/// <summary>
	/// Needs CutTheTeamGroupImage to have run first for width and height. It replaces the vertex
	/// positions in sharedMesh and leaves the UVs and triangles as they are.
	/// </summary>
	public void ResetMesh()
	{
		Vector3[] vertices = new Vector3[8];		
	
		vertices[3] = new Vector3(width/2, height/2, 0);
		vertices[7] = new Vector3(width/2, -height/2, 0);
		
		vertices[2] = new Vector3((width/2)-(width*(1-m_UVRatio)), height/2, 0);
		vertices[6] = new Vector3((width/2)-(width*(1-m_UVRatio)), -height/2, 0);
		
		vertices[1] = new Vector3((width/2)-(width*(1-m_UVRatio))-m_CutPos , height/2, 0);
		vertices[5] = new Vector3((width/2)-(width*(1-m_UVRatio))-m_CutPos , -height/2, 0);
		
		vertices[0] = new Vector3(vertices[1].x - (width*m_UVRatio),height/2,0);		
		vertices[4] = new Vector3(vertices[1].x - (width*m_UVRatio),-height/2,0);
		
		if(m_MeshFilter != null)
		{
			m_MeshFilter.sharedMesh.vertices = vertices;
		}
	}
		
}
