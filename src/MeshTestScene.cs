/*
 * Debug scene that spawns 30 copies of one prefab in a grid, with GUI buttons to rebuild them as
 * separate or merged meshes, or to return to the game scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 디버깅용
/// </summary>
public class MeshTestScene : MonoBehaviour
{
	private GameObject m_CowPrefab;
	private Material m_TestMaterial;
	
	private List<GameObject> m_List = new List<GameObject>();
	
	void Start ()
	{
		m_CowPrefab = ResourceManager.FindPrefabByName("CYCLOID_BULL_BOSS");
		SetCows(false);
	}
	
	private void SetCows(bool useMeshMerger)
	{
		// Clears the previous batch so that repeated button presses replace the cows instead of
		// adding more.
		foreach (GameObject go in m_List)
		{
			Destroy(go);
		}
		m_List.Clear();
		
		for (int i = 0; i < 30; ++i)
		{
			GameObject cow = Instantiate(m_CowPrefab) as GameObject;
			
			// Built once from the first cow's material with its shader swapped, then reused for
			// every later batch.
			if (m_TestMaterial == null)
			{
				MeshRenderer cowMeshRenderer = cow.GetComponentInChildren<MeshRenderer>();
				m_TestMaterial = new Material(cowMeshRenderer.material);
				m_TestMaterial.shader = Shader.Find("People/Test");
			}
			
			if (useMeshMerger)
			{
				// Unity runs Awake on AddComponent, so the merge has already happened and the
				// skinned renderer exists for the next lookup.
				cow.AddComponent<MeshMerger>();
				SkinnedMeshRenderer soleRenderer = cow.GetComponentInChildren<SkinnedMeshRenderer>();
				if (soleRenderer != null)
				{
					soleRenderer.sharedMaterial = m_TestMaterial;
				}
			}
			
			// Six columns by integer rows: for i = 7, x = 1 - 2.5 = -1.5 and y = 1 - 2 = -1,
			// giving the position (-225, -250, 1500.9).
			float x = i%6-2.5f;
			float y = i/6-2;
			cow.transform.localPosition = new Vector3(x*150, -100 + y*150, 100.9f + i*200);
			
			m_List.Add(cow);
		}
	}
	
	void Update ()
	{
	}
	
	void OnGUI () 
	{
		if (GUI.Button(new Rect(10, 10, 150, 30), string.Format("Normal mesh")))
			SetCows(false);
		if (GUI.Button(new Rect(10, 50, 150, 30), string.Format("Merged mesh")))
			SetCows(true);
		if (GUI.Button(new Rect(10, 90, 150, 30), "Back to Game"))
			Application.LoadLevel("TestScene");
	}
}
