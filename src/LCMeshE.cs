/*
 * Holds references to a mesh renderer, mesh filter and transform, plus a display flag.
 */
using UnityEngine;
public class LCMeshE : MonoBehaviour {  //UI전용 
	public MeshRenderer m_MeshRenderer = null;
	[HideInInspector]
	public MeshFilter m_MeshFilter = null;
	public Transform m_Transform = null;
	
	// 전체 표시
	[HideInInspector]
	public bool m_GridShow = true;
}
