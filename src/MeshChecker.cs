/*
 * On Awake, copies the first four UVs of the attached mesh into its second UV channel and sets
 * four white vertex colours.
 */
using UnityEngine;

public class MeshChecker : MonoBehaviour {
	void Awake () {
		MeshFilter mf = this.gameObject.GetComponent<MeshFilter> ();
		// Edits to sharedMesh change the mesh for every object using it.
		Mesh m = mf.sharedMesh;

		Vector2[] uvItems = new Vector2[4];

		uvItems [0] = m.uv [0];
		uvItems [1] = m.uv [1];
		uvItems [2] = m.uv [2];
		uvItems [3] = m.uv [3];

		m.uv2 = uvItems;

		Color[] colorItems = new Color[4];

		colorItems [0] = Color.white;
		colorItems [1] = Color.white;
		colorItems [2] = Color.white;
		colorItems [3] = Color.white;

		m.colors = colorItems;
	}
}
