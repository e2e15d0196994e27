/*
 * Test-scene controller built on TriggerManager: after Init it waits for the stage to load, then
 * deactivates the GUI manager's whole hierarchy. OnGUI draws buttons that spawn one melee enemy,
 * remove every enemy or every object, and load two other scenes.
 */
using UnityEngine;
using System.Collections;

public class FPSTestManager : TriggerManager
{
	IEnumerator Start()
	{
		Init();
		// Waits until the stage has loaded (its end enables the camera manager, which drives the GUI
		// every frame): by then the GUI's parts have started.
		while (!m_CameraManager.enabled)
		{
			yield return null;
		}
		m_GUIManager.gameObject.SetActiveRecursively(false);
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect( 10, 10, 150, 30 ), string.Format("Add Enemy")))
		{
			// Spawns at logical position (50, 200), owned by the enemy side and facing left.
			m_ObjectManager.CreateObject(
											KeyChain.ENEMY_JakoMelee,
											new LogicalVector2(50, 200),
											OwnerType.Enemy,
											ObjectDirection.Left,
											1
										);
		}
		if(GUI.Button(new Rect( 10, 50, 150, 30 ), string.Format("Remove Enemy : {0}", m_ObjectManager.EnemyList.Count)))
		{
			// Walks from the end so the remaining indices stay valid if RemoveObject shrinks the
			// list.
			for (int i = m_ObjectManager.EnemyList.Count - 1; i >= 0; --i)
			{
				m_ObjectManager.RemoveObject(m_ObjectManager.EnemyList[i]);
			}
		}
		
		if(GUI.Button(new Rect( 10, 90, 150, 30 ), string.Format("Remove All : {0}", m_ObjectManager.ObjectList.Count)))
		{
			for (int i = m_ObjectManager.ObjectList.Count - 1; i >= 0; --i)
			{
				m_ObjectManager.RemoveObject(m_ObjectManager.ObjectList[i]);
			}
		}
		
		if(GUI.Button(new Rect( 700, 10, 100, 80 ), "Animation Test"))
		{
			Application.LoadLevel("AnimationTest");
		}
		
		if(GUI.Button(new Rect( 580, 10, 100, 80 ), "Back to Game"))
		{
			Application.LoadLevel("TestScene");
		}
	}
}
