/*
 * Animates a radial progress fill by rewriting the outer vertices and UVs of the mesh on
 * meshFilter. Each SetValue call starts a coroutine that lerps from the last finished value to the
 * target over the given seconds and redraws the fan every frame. Vertex 0 is left alone, and the
 * other vertices lie at the distance of vertex 1, spanning 360 degrees times the value starting
 * from 90 degrees.
 */
using UnityEngine;
using System.Collections;

public class LCProgressCircleC : MonoBehaviour {
	[HideInInspector]
	public MeshRenderer meshRenderer;
	[HideInInspector]
	public MeshFilter meshFilter;
	[HideInInspector]
	public int vertexCount;
	[HideInInspector]
	public int radius;
	
	private float currentValue;
	
	public void SetValue(float progressValue) {
		SetValue(progressValue, 0);
	}
	public void SetValue(float progressValue, float time) {
		SetValue(progressValue, time, true);
	}
	public void SetValue(float progressValue, float time, bool clockWise) {
		if(time < 0) {
			return;
		}
		StartCoroutine(Co_SetValue(progressValue, time, clockWise));
	}
	private IEnumerator Co_SetValue(float progressValue, float time, bool clockWise) {
		float step = 0;
		// Frames are estimated from the current delta time: 0.5 seconds at 0.02 gives 25, so step
		// rises by 0.04 per frame. Mathf.Lerp clamps step at 1, which ends the loop exactly on the
		// target.
		float count = time / Time.deltaTime;
		float pValue = Mathf.Lerp(currentValue, progressValue, step);
		
		Mesh mesh = meshFilter.mesh;
		float iRadius = mesh.vertices[1].magnitude;
		if(time == 0) {
			step = 1;
		}
		while(pValue != progressValue) {
			pValue = Mathf.Lerp(currentValue, progressValue, step);
			Vector3[] vertices = mesh.vertices;
			Vector2[] uv = mesh.uv;
			if(clockWise) {
				// With 6 vertices and pValue 0.5, the outer angles are 90, 135, 180, 225 and 270
				// degrees.
				for(int i = 1; i < vertices.Length; i++) {
					vertices[i] = new Vector3(Mathf.Cos(((i-1) * 360 * pValue / (vertices.Length-2) + 90) * Mathf.PI / 180),
							Mathf.Sin(((i-1) * 360 * pValue / (vertices.Length-2) + 90) * Mathf.PI / 180), 0) * iRadius;
					uv[i] = new Vector2(0.5f, 0.5f) + new Vector2(Mathf.Cos(((i-1) * 360* pValue / (vertices.Length-2) + 90) * Mathf.PI / 180),
							Mathf.Sin(((i-1) * 360 * pValue / (vertices.Length-2) + 90) * Mathf.PI / 180)) * 0.5f;
				}
			}
			else {
				for(int i = 1; i < vertices.Length; i++) {
					vertices[vertices.Length - i] = new Vector3(Mathf.Cos((-(i-1) * 360 * pValue / (vertices.Length-2) + 90)* Mathf.PI / 180),
							Mathf.Sin(((i-1) * 360 * pValue / (vertices.Length-2) + 90) * Mathf.PI / 180), 0) * iRadius;
					uv[vertices.Length - i] = new Vector2(0.5f, 0.5f) + new Vector2(Mathf.Cos((-(i-1) * 360 * pValue / (vertices.Length-2) + 90) * Mathf.PI / 180),
							Mathf.Sin(((i-1) * 360* pValue / (vertices.Length-2) + 90) * Mathf.PI / 180)) * 0.5f;
					
				}
			}
			mesh.vertices = vertices;
			mesh.uv = uv;
			meshFilter.mesh = mesh;
			// currentValue is updated after the loop, so each call interpolates from where the
			// previous one ended.
			step += 1 / count;
			yield return null;
		}
		currentValue = progressValue;
	}
}
