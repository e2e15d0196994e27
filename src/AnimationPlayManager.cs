/*
 * Runs a viewer scene for browsing prefabs and previewing their animations with the sounds bound
 * to them. Awake attaches sound events from the audio table to animation clips and collects
 * prefabs by category; OnGUI shows category buttons, and a chosen category fills the touch-scroll
 * list through Show_List. Clicking a row calls back into ShowObejct, which replaces the displayed
 * instance, after which OnGUI offers per-animation play buttons and the sound timings of the
 * sequence last started. The seven selection flags are shared state: while any is set, only the
 * Back button replaces the category buttons.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//------------------------------------------------------------------------------
//	AnimationPlay Manager
//------------------------------------------------------------------------------
public class AnimationPlayManager : MonoBehaviour
{
	public AnimationPlayGUITouchScroll		m_TouchScroll;
	GameObject							m_Background;
	GameObject							m_CurCharecter;
	AnimationEventManager					eventManager;
	
	bool									m_SelectPC;
	bool									m_SelectEnemy;
	bool									m_SelectProjectile;
	bool									m_SelectDrop;
	bool									m_SelectEffect;
	bool									m_SelectArea;
	bool									m_SelectNPC;
	string								m_Sounds = string.Empty;
	
	/// <summary>
	/// Audio entries for the shown model, kept sorted by frame so the listed timings come out in
	/// play order.
	/// </summary>
	OrderedList<Data_Audio> m_ListAudioData = new OrderedList<Data_Audio>();
	
	/// <summary>
	/// Each category maps a prefab's name, up to its first space, to the prefab; all are filled
	/// once in Awake.
	/// </summary>
	Dictionary<string, GameObject>	m_PCPrefabList 			= new Dictionary<string, GameObject>();
	Dictionary<string, GameObject>	m_EnemyPrefabList			= new Dictionary<string, GameObject>();
	Dictionary<string, GameObject>	m_ProjectilePrefabList	= new Dictionary<string, GameObject>();
	Dictionary<string, GameObject>	m_AreaPrefabList			= new Dictionary<string, GameObject>();
	Dictionary<string, GameObject>	m_DropPrefabList			= new Dictionary<string, GameObject>();
	Dictionary<string, GameObject>	m_NPCPrefabList			= new Dictionary<string, GameObject>();
	Dictionary<string, GameObject >	m_EffectPrefabList		= new Dictionary<string, GameObject>();
	
	//------------------------------------------------------------------------------
	//	Unity Event Handler
	//------------------------------------------------------------------------------
	void Awake()
	{
		DataDB.InitAll();

		// Each key is a model prefab name and its value the audio entries for that model's
		// sequences; missing prefabs, Animation components, states or clips are skipped.
		foreach(KeyValuePair<string, List<Data_Audio>> varPair in DataDB.AudioDatas)
		{
			GameObject		varPrefabGO = ResourceManager.LoadPrefab(varPair.Key );
			if( varPrefabGO == null )
			{
				continue;
			}
			
			Animation varAni = varPrefabGO.GetComponent<Animation>();
			if( varAni == null )
			{
				continue;
			}
			
			foreach( Data_Audio varAudioData in varPair.Value )
			{
				AnimationState varAnimationState = varAni[varAudioData.SequenceID];
				if( varAnimationState == null )
				{
					continue;
				}
				
				AnimationClip	varAnimationClip = varAnimationState.clip;
				if( varAnimationClip == null )
				{
					continue;
				}
				
				AnimationEvent	varEvent = new AnimationEvent();
				varEvent.functionName = "AE_SoundEventByName";
				varEvent.stringParameter = varAudioData.ResourceName;
				// Event time in seconds, for example frame 30 at an AnimationFPS of 30 fires one
				// second into the clip.
				varEvent.time = varAudioData.Frame / VisualConstants.AnimationFPS;
				
				// The event is added to the clip the prefab's Animation uses, so instances created
				// later in ShowObejct fire it and call AE_SoundEventByName on their components.
				varAnimationClip.AddEvent(varEvent);
			}
		}
		
		foreach(GameObject obj in Resources.LoadAll("Prefabs/Objects/PC"))
		{
			// ToString on a Unity object gives its name followed by the type in parentheses, so
			// splitting at the first space keeps the name; two prefabs whose names share that
			// first word would make Dictionary.Add throw.
			m_PCPrefabList.Add(obj.ToString().Split(' ')[0], obj);
		}
		
		foreach(GameObject obj in Resources.LoadAll("Prefabs/Objects/Enemy"))
		{
			m_EnemyPrefabList.Add(obj.ToString().Split(' ')[0], obj);
		}
		
		foreach(GameObject obj in Resources.LoadAll("Prefabs/Objects/Deliverer/Area"))
		{
			m_AreaPrefabList.Add(obj.ToString().Split(' ')[0], obj);
		}
		
		foreach(GameObject obj in Resources.LoadAll("Prefabs/Objects/NPC"))
		{
			m_NPCPrefabList.Add(obj.ToString().Split(' ')[0], obj);
		}
		
		foreach(GameObject obj in Resources.LoadAll("Prefabs/Objects/Deliverer/Projectile"))
		{
			m_ProjectilePrefabList.Add(obj.ToString().Split(' ')[0], obj);
		}
		
		foreach(GameObject obj in Resources.LoadAll("Prefabs/Objects/Deliverer/Drop"))
		{
			m_DropPrefabList.Add(obj.ToString().Split(' ')[0], obj);
		}
		
		foreach(GameObject obj in Resources.LoadAll("Prefabs/Effects"))
		{
			// Prefabs whose names begin with FX_ are left out of the Effect list.
			if(obj.ToString().StartsWith("FX_"))
				continue;
			m_EffectPrefabList.Add(obj.ToString().Split(' ')[0], obj);
		}
		
		m_Background = ResourceManager.CreateObjectByPrefabName("BG_Plane");
		m_Background.renderer.material.SetTexture("_MainTex", ResourceManager.LoadTexture("BG_1"));
		m_Background.transform.position = new Vector3(0, 0, VisualConstants.BackgroundGroundPlaneZ);
		
		m_TouchScroll.gameObject.SetActiveRecursively( false );
	}
	
	void OnGUI()
	{
		// True when no category flag is set, so the category buttons are drawn; otherwise only
		// Back is.
		if(IsSelected())
		{
			if (GUI.Button( new Rect( 860, 10, 100, 30 ), "PC" ))
			{
				m_SelectPC = true;
				
				Show_List(m_PCPrefabList);
			}
			
			if (GUI.Button( new Rect( 860, 60, 100, 30 ), "Enemy" ))
			{
				m_SelectEnemy = true;
				
				Show_List(m_EnemyPrefabList);
			}
			
			if (GUI.Button( new Rect( 860, 110, 100, 30 ), "Projectile" ))
			{
				m_SelectProjectile = true;
				
				Show_List(m_ProjectilePrefabList);
			}
			
			if (GUI.Button( new Rect( 860, 160, 100, 30 ), "Area" ))
			{
				m_SelectArea = true;
				
				Show_List(m_AreaPrefabList);
			}
			
			if (GUI.Button( new Rect( 860, 210, 100, 30 ), "NPC" ))
			{
				m_SelectNPC = true;
				
				Show_List(m_NPCPrefabList);
			}
			
			if (GUI.Button( new Rect( 860, 260, 100, 30 ), "Drop" ))
			{
				m_SelectDrop = true;
				
				Show_List(m_DropPrefabList);
			}
			
			if (GUI.Button( new Rect( 860, 310, 100, 30 ), "Effect" ))
			{
				m_SelectEffect = true;
				
				Show_List(m_EffectPrefabList);
			}
			if (GUI.Button( new Rect( 580, 10, 100, 80 ), "Back to Game" ))
			{
				Application.LoadLevel( "UIScene" );
			}
		}
		else if (GUI.Button( new Rect( 860, 600, 100, 30 ), "Back" ))
		{
			BackList();
		}
		
		if(m_CurCharecter != null)
		{
			int paddingX = 75;
			int index = 0;
			// OnGUI runs several times per frame, so this stays empty except in the pass where a
			// button was clicked; only then is m_Sounds rebuilt below, and the field keeps the
			// text for the other passes.
			string varCurSequenceName = string.Empty;
			
			foreach(AnimationState anim in m_CurCharecter.animation)
			{
				
				// One 75-pixel column per animation state: the third state (index 2) sits at x =
				// 150, its play button on top and its Backwards button 40 pixels below.
				if (GUI.Button( new Rect( paddingX * index, 0, 75, 30 ), anim.name ))
				{
					// Forward play runs at double speed from time zero and reuses m_ListAudioData
					// as last loaded.
					m_CurCharecter.animation[anim.name].speed = 2;
					m_CurCharecter.animation[anim.name].time = 0.0f;
					m_CurCharecter.animation.Play(anim.name);
					varCurSequenceName = anim.name;
					
					m_Sounds = string.Empty;
				}
				
				if (GUI.Button( new Rect( paddingX * index, 40, 75, 30 ), "Backwards" ))
				{
					// Backwards play starts at the clip's end with speed -1 and reloads the
					// model's audio entries before the timings are listed.
					m_CurCharecter.animation[anim.name].speed = -1;
					m_CurCharecter.animation[anim.name].time = m_CurCharecter.animation[anim.name].length;
					m_CurCharecter.animation.Play(anim.name);
					
					List<Data_Audio> varAudioDataList = DataDB.FindAudioListByModelID(m_CurCharecter.name.Replace("(Clone)", String.Empty));
					if(varAudioDataList != null)
					{
						m_ListAudioData.ClearAll();
						
						foreach(Data_Audio varAudioData in varAudioDataList)
						{
							m_ListAudioData.Add(varAudioData.Frame, varAudioData);
						}
					}
					
					varCurSequenceName = anim.name;
					
					m_Sounds = string.Empty;
				}
				
				index++;
			}
			
			eventManager = m_CurCharecter.GetComponent<AnimationEventManager>(); 
			
			if(eventManager != null)
			{
				if(m_ListAudioData != null)
				{
					foreach(Data_Audio varAudioData in m_ListAudioData)
					{
						// Only entries for the sequence started in this pass are appended, each as
						// seconds with up to three decimals and the resource name, e.g. 0.5 sec /
						// name.
						if(varAudioData.SequenceID == varCurSequenceName)
						{
							float varPlayTime = varAudioData.Frame / VisualConstants.AnimationFPS; 
							m_Sounds += string.Format("{0:0.###} sec / {1}", varPlayTime, varAudioData.ResourceName);
							m_Sounds += '\n';
						}
					}
				}
				// The text area shows only while the displayed object has an
				// AnimationEventManager.
				GUI.TextArea(new Rect(0, 100, 400, 150), m_Sounds);
			}
		}
	}
	
	//------------------------------------------------------------------------------
	//	Function
	//------------------------------------------------------------------------------
	bool IsSelected()
	{
		return !m_SelectPC && !m_SelectEnemy && !m_SelectProjectile && !m_SelectArea && !m_SelectNPC && !m_SelectDrop && !m_SelectEffect;
	}
	
	void BackList()
	{
		m_SelectPC = false;
		m_SelectEnemy = false;
		m_SelectProjectile = false;
		m_SelectArea = false;
		m_SelectNPC = false;
		m_SelectEffect = false;
		m_SelectDrop = false;
		
		m_TouchScroll.gameObject.SetActiveRecursively( false );
	}
	
	/// <summary>
	/// Hands the touch scroll the keys in the dictionary's enumeration order together with that
	/// same dictionary, so a clicked row index maps back to the right prefab in Clicked.
	/// </summary>
	void Show_List(Dictionary<string, GameObject> list)
	{
		List<string> fileList = new List<string>();
		foreach(KeyValuePair<string, GameObject> item in list)
		{
			fileList.Add(item.Key);
		}	
		
		if(m_TouchScroll != null)
		{
			m_TouchScroll.gameObject.SetActiveRecursively( true );
			m_TouchScroll.numRows = fileList.Count;
			m_TouchScroll.fileList = fileList;
			m_TouchScroll.m_AnimationList = list;
		}
	}
	
	public void ShowObejct(GameObject val)
	{
		// One instance is shown at a time; the previous one is destroyed first.
		if(m_CurCharecter != null)
		{
			Destroy(m_CurCharecter);
		}
		
		m_CurCharecter = Instantiate(val) as GameObject;
		m_CurCharecter.transform.position = new Vector3(-100,-200,500);
		
		// Instantiate adds (Clone) to the name; removing it gives the model ID used to look up
		// audio entries.
		List<Data_Audio>	varAudioDataList = DataDB.FindAudioListByModelID(m_CurCharecter.name.Replace("(Clone)", String.Empty));
		
		m_Sounds = string.Empty;
		if(varAudioDataList != null)
		{
			m_ListAudioData.ClearAll();
			
			foreach(Data_Audio varAudioData in varAudioDataList)
			{
				m_ListAudioData.Add(varAudioData.Frame, varAudioData);
			}
			
			// Lists timings only for the object's default clip, visiting entries in frame order.
			foreach( Data_Audio varAudioData in m_ListAudioData )
			{
				if( m_CurCharecter.animation.clip == null)
				{
					continue;
				}
				
				if(varAudioData.SequenceID == m_CurCharecter.animation.clip.name )
				{
					float x = varAudioData.Frame / VisualConstants.AnimationFPS;
					m_Sounds += string.Format("{0:0.###} sec / {1}", x, varAudioData.ResourceName);
					m_Sounds += '\n';
				}
			}
		}
	}
}

//------------------------------------------------------------------------------
//	File List TouchScroll
//------------------------------------------------------------------------------
public class AnimationPlayGUITouchScroll : GUITouchScroll
{
	public AnimationPlayManager					m_Manager;
	
	public Dictionary<string, GameObject> 		m_AnimationList = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// Maps the clicked row to its file-list key and that key to the prefab, which the manager then
	/// displays.
	/// </summary>
	protected override void Clicked(int index)
	{
		m_Manager.ShowObejct(m_AnimationList[this.fileList[index]]);
	}
}
