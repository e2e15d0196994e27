/*
 * Resizes a flat shadow quad by rewriting its first four mesh vertices as a rectangle on the XZ
 * plane, taking its half-width and half-depth from the shadow type.
 */
using UnityEngine;
public class Shadow : MonoBehaviour 
{
	private MeshFilter m_MeshFilter;

	/// <summary>
	/// Indexed by ShadowType; for example, index 2 gives x ±45 and z ±15, a 90 by 30 rectangle,
	/// while index 0 collapses it to a point.
	/// </summary>
	private static float[] xScale = { 0, 22, 45, 75, 110 };
	
	private static float[] yScale = { 0, 7, 15, 25, 36 };
	
	void Start () 
	{
		m_MeshFilter = gameObject.GetComponent<MeshFilter>();
    }

    public void SetScale(ShadowType shadowType)
    {
        if (m_MeshFilter == null)
        {
            m_MeshFilter = gameObject.GetComponent<MeshFilter>();
            if (m_MeshFilter == null)
                return;
        }

        int index = (int)shadowType;
        
        Mesh m = m_MeshFilter.mesh;
        
        Vector3[] vertices = m.vertices;

        vertices[0] = new Vector3(-xScale[index], 0f, -yScale[index]);
        
        vertices[1] = new Vector3(xScale[index], 0f, -yScale[index]);
        
        vertices[2] = new Vector3(-xScale[index], 0f, yScale[index]); 
        
        vertices[3] = new Vector3(xScale[index], 0f, yScale[index]);
        
        m.vertices = vertices;
        
        m_MeshFilter.mesh = m;
    }
}
