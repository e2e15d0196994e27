/*
 * Builds a flat ribbon mesh of a given width along a polyline, facing a view direction. It can
 * also sample a Hermite curve from interleaved points and tangent handles. Start adds a renderer
 * and filter if they are unassigned, then feeds a 30-point circle of radius 50 to GenerateMesh.
 * GenerateMesh splits each point into two side vertices and joins the pairs into a triangle strip.
 */
using UnityEngine;

public class LCLineRendererC : MonoBehaviour 
{
	public MeshRenderer meshRenderer;
	public MeshFilter meshFilter;
	public Vector3[] localPoints;
	public float width;
	private System.Collections.ArrayList linePoints;	
	private float timeStep = 10;
	
	
	//TEST CODE
	void Start()
	{		
		// meshRender 
		if(meshRenderer == null)
		{
			meshRenderer = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		}
			
		// meshFilter 
		if(meshFilter == null)
		{
			meshFilter = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		}
		
		localPoints = new Vector3[30];
		
		// Dividing by 29 puts the last point at angle 30 times dAngle, which is 2π + dAngle. That
		// lands it on the first point and closes the circle.
		float dAngle = Mathf.PI*2.0f/(localPoints.Length-1);
		
		for(int i=0; i<localPoints.Length; i++)
		{
			localPoints[i] = new Vector3(Mathf.Cos(dAngle*(i+1)),Mathf.Sin(dAngle*(i+1)),0)*50;
		}
		
		
		// 테스트용 Mesh 
		meshFilter.mesh = GenerateMesh(localPoints, width, Vector3.forward);
	}
	
	
	// 에르미트곡선 
	Vector3[] MakeHermitCurve(Vector3[] controllPoints)
	{
		if(linePoints == null)
		{
			linePoints = new System.Collections.ArrayList();
		}
		
		linePoints.Clear();
		
		// Reads the points as P0, handle0, P1, handle1 and slides the window by two, so segments
		// share endpoints: 6 points give k = 0 and 2 and produce 20 samples. Each segment samples
		// t from 0 to 0.9, so the final endpoint is never emitted.
		for(int k=0; k<controllPoints.Length-3; k+=2)
		{
			Vector3 P0 = controllPoints[k+0];
			Vector3 T0 = controllPoints[k+1];
			Vector3 P1 = controllPoints[k+2];
			Vector3 T1 = controllPoints[k+3];
			
			// The tangents are the vectors from each point to its handle.
			Vector3 firstDerivative0 = T0 - P0;
			Vector3 firstDerivative1 = T1 - P1;
	
			for(int i=0; i<timeStep; i++)
			{
				float t = i/timeStep;
				Vector3 point = P0 * (2*Mathf.Pow(t,3)-3*Mathf.Pow(t,2)+1) + 
								P1 * (-2*Mathf.Pow(t,3)+3*Mathf.Pow(t,2)) + 
								firstDerivative0 * (Mathf.Pow(t,3) -2 * Mathf.Pow(t,2) + t) + 
								firstDerivative1 * (Mathf.Pow(t,3) - Mathf.Pow(t,2));
				
				linePoints.Add(point);
				
			}
		}
		
		return linePoints.ToArray(typeof(Vector3)) as Vector3[];
	}
	
	// Generate a mesh that looks like a one-sided line for the
	public Mesh GenerateMesh (Vector3[]_localPoints, float width, Vector3 viewVector)
	{
		Mesh mesh = new Mesh();
		
		Vector3[] meshVertices = new Vector3[_localPoints.Length * 2];
		Vector3[] meshNormals = new Vector3[_localPoints.Length];
		float halfW = width / 2.0f;
		
		// Compute normals 노말값 계산 
		for(int i=1; i<_localPoints.Length; i++)
		{
			// meshNormals[i] is the sideways direction of the segment ending at point i,
			// perpendicular to both that segment and viewVector.
			meshNormals[i] = Vector3.Cross(viewVector, _localPoints[i] - _localPoints[i-1]).normalized;
		}
		
		// 첫 노말 값 
		meshNormals[0] = meshNormals[1];
		
		//Normals for the bones
		Vector3 normal;
		
		for(int i=0; i<meshNormals.Length; i++)
		{
			Vector3 nA = meshNormals[i];
			
			if(i + 1 < meshNormals.Length)
			{
				nA += meshNormals[i+1];
			}
			else
			{
				nA += nA;	// 끝 
			}
			
			nA.Normalize();
			// Dividing by the dot product keeps the strip width constant at corners. A straight
			// run gives a dot of 1 and an offset of halfW. A 90° turn gives 0.707 and an offset of
			// about 1.41 times halfW.
			normal = halfW * nA / Vector3.Dot(meshNormals[i], nA);
			
			// 정점 
			meshVertices[i*2] = _localPoints[i] + normal;
			meshVertices[i*2+1] = _localPoints[i] - normal;
		}
		
		Vector2[] meshUVs = new Vector2[meshVertices.Length];
		Vector3[] meshNormals2 = new Vector3[meshVertices.Length];
		// (meshVertices.Length - 2) 삼각형 
		// 그림을 보면 0-2-1, 2-3-1, 2-4-3, 4-5-3 이렇게 그려지는 것을 볼 수 있으니 보고 좌표매핑을 하자.
		int [] meshTriangles = new int[(_localPoints.Length - 1)*2*3];
		
		// UV 좌표 
		int switcher = 0;
		for(int i=0; i<meshVertices.Length; i++)
		{
			meshNormals2[i] = viewVector;
			
			// 끝이면 UV값 안넣음 
			if(i+1 >= meshVertices.Length)
				continue;
			
			// u is the point index by integer division, and v alternates 1 and 0 between the two
			// sides. The last vertex keeps a zero UV.
			meshUVs[i] = new Vector2(i/2,(i+1)%2);
		}
		
		// 삼각형(시계방항, 보는 사람의 입장에서)
		int n=0;
		for(int i=0; i < meshTriangles.Length-2; i+=3)
		{
			// 끝 
			if(n + 2 >= meshVertices.Length)
				break;
			
			switcher = n%2;
			// Alternating the vertex order keeps every strip triangle wound the same way.
			if(switcher == 0)
			{
				meshTriangles[i] = n;
				meshTriangles[i+1] = n+2;
				meshTriangles[i+2] = n+1;
			}
			else
			{
				meshTriangles[i] = n; 
				meshTriangles[i+1] = n+1; 
				meshTriangles[i+2] = n+2;
			}
			n++;
		}
		
		//Create the mesh
		mesh.vertices = meshVertices;
		mesh.uv = meshUVs;   // 텍스쳐 좌표 
		mesh.normals = meshNormals2;
		mesh.triangles = meshTriangles;
	
		// Optimize
		mesh.Optimize();
		
		return mesh;
	}	
}
