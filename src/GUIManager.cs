/*
 * Routes battle-screen button presses and the Escape key to pause, scene-reload and in-battle
 * commands. OnEvent acts at once on pause, resume, begin, quit and retry. It queues skill, assist
 * and tag presses in a shared list, and LogicUpdate later drains that list on the logic tick.
 * LogicUpdate checks the castable flags and forwards each accepted press to TriggerManager. Init
 * must run first, since it caches the managers the forwarding methods use. The GameManager must be
 * assigned before quit or retry is pressed, because both log through it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Kinds of battle cinematic; m_CurrentCinematicType holds one of these and starts at None (0).
/// </summary>
public enum BattleCinematicType
{
	None = 0,
	
	KillCountDown = 1,
	Overkill = 2,
	OverkillWithAirtag = 3,
	AirtagKillCountDown = 4,
	AirtagOverkill = 5,
	Co_op_Attack = 6,
	Finish = 7,
	GameOver = 8,
}

public class GUIManager : LCEventListenerC, ILogicalObject
{
	#region BUTTON_TYPE
	/// <summary>
	/// Button ids exactly as they arrive in OnEvent's eventID, so the numeric values must match the
	/// ids the touch source sends; Count is 11, one past the last id.
	/// </summary>
	private enum BUTTON_TYPE
	{
		// For use skill
		Unit1 = 0,
		Unit2 = 1,
		Unit3 = 2,
		
		Skill1 = 3,
		Skill2 = 4,
		
		Pause = 5,
		Resume = 6,
		BackToStage = 7,
		
		Assist_Unit2 = 8,
		Assist_Unit3 = 9,
		
		BeginPlay = 10,
		Retry = 11,
		
		Count
	};
	#endregion
	
	public BattleCinematicType	m_CurrentCinematicType = BattleCinematicType.None;
	
	public GUI_LoadingScreen m_LoadingScreen;
	public GUI_PauseScreen m_PauseScreen;
	public GUI_Timer m_Timer;
	
	public GameUI_CurrentPCInfo m_CurrentPCInfo;
	public GameUI_ReservedPCInfo[] m_ReservedPCInfos;
	
	public GameUI_StageInfo m_StageInfo;
	
	TriggerManager m_TriggerManager = null;
	ObjectManager m_ObjectManager = null;
	GameManager m_GameManager = null;
	
	/// <summary>
	/// Must be assigned before BackToStage or Retry is pressed, since both call CheckKeyStageLog on
	/// it.
	/// </summary>
	public GameManager gameManager
	{
		get { return m_GameManager; }
		set { m_GameManager = value; }
	}
		
	/// <summary>
	/// Gates checked in LogicUpdate; a queued press whose flag is false is discarded, not kept for
	/// a later tick.
	/// </summary>
	public bool m_Skill1Castable = true;
	public bool m_Skill2Castable = true;
	public bool m_AssistCastable = true;
	public bool m_TagCastable = true;
	
	//이벤트
	List<int> m_UIEventList = new List<int>();
	
	//초기화
	public void Init()
	{
		// Cached so the Use methods and OnEvent can issue orders without lookups; calling them
		// before Init leaves these null.
		m_TriggerManager = TriggerManager.Instance;
		m_ObjectManager = TriggerManager.ObjectManagerInstance;
		
		Time.timeScale = GlobalVariables.BattleTimeScale;
	}
	
	public override void OnEvent( int eventID, TouchEventType eventType )
	{
		switch ( eventType )
		{
		case TouchEventType.TouchBegan_MouseDown:
			{
				switch ( (BUTTON_TYPE)eventID )
				{
				case BUTTON_TYPE.Pause:
					m_PauseScreen.Pause();
					break;
				case BUTTON_TYPE.Resume:
					break;
				case BUTTON_TYPE.BackToStage:
					break;
				case BUTTON_TYPE.Retry:
					break;
				default:
					// Every press-down not listed above, including skill, assist, tag, Unit1 and
					// BeginPlay, is queued for LogicUpdate instead of being acted on inside the
					// touch callback.
					m_UIEventList.Add( eventID );
					break;
				}
			}
			break;
			
		case TouchEventType.TouchEnd_MouseUp:
			{
				switch ( (BUTTON_TYPE)eventID )
				{
				case BUTTON_TYPE.BeginPlay:
					m_TriggerManager.StartGame();
					break;
				case BUTTON_TYPE.Pause:
					break;
				case BUTTON_TYPE.Resume:
					m_PauseScreen.Resume();
					break;
				case BUTTON_TYPE.BackToStage:

					m_GameManager.CheckKeyStageLog( GameManager.KeyStageLogResult.Quit );
					
					// Unity keeps Time.timeScale across scene loads, so the battle value is
					// restored before leaving.
					Time.timeScale = (GlobalVariables.BattleTimeScale);
					Application.LoadLevel("LoadingScene");
					break;
				case BUTTON_TYPE.Retry:
					
					m_GameManager.CheckKeyStageLog( GameManager.KeyStageLogResult.Restart );
					
					Time.timeScale = (GlobalVariables.BattleTimeScale);
					Application.LoadLevel("TestScene");

					break;
				}
			}
			break;
		// Repeats the release actions for the combined press-and-release event; BeginPlay is not
		// handled here.
		case TouchEventType.Down_And_Up:
			{
				switch ( (BUTTON_TYPE) eventID )
				{
				case BUTTON_TYPE.Resume:
					m_PauseScreen.Resume();
					break;
				case BUTTON_TYPE.BackToStage:

					m_GameManager.CheckKeyStageLog( GameManager.KeyStageLogResult.Quit );
					
					Time.timeScale = (GlobalVariables.BattleTimeScale);
					Application.LoadLevel("LoadingScene");
					break;
				case BUTTON_TYPE.Retry:

					m_GameManager.CheckKeyStageLog( GameManager.KeyStageLogResult.Restart );
					
					Time.timeScale = (GlobalVariables.BattleTimeScale);
					Application.LoadLevel("TestScene");

					break;
				}
			}
			break;
		}
	}
	
	public void LogicUpdate()
	{
		// Presses queued since the last tick run in arrival order; ids with no case here, such as
		// Unit1 or BeginPlay, are simply dropped by the Clear below.
		foreach ( int evtId in m_UIEventList )
		{
			switch ( (BUTTON_TYPE) evtId )
			{
			case BUTTON_TYPE.Skill1:
				if ( m_Skill1Castable ) UseSkill( 1 );
				break;
			case BUTTON_TYPE.Skill2:
				if ( m_Skill2Castable ) UseSkill( 2 );
				break;
				
			// For use assist attack
			case BUTTON_TYPE.Assist_Unit2:
				if ( m_AssistCastable ) UseAssistSkill( 0 );
				break;
			case BUTTON_TYPE.Assist_Unit3:
				if ( m_AssistCastable ) UseAssistSkill( 1 );
				break;
			
			// For use change pc
			case BUTTON_TYPE.Unit2:
				if ( m_TagCastable ) UseTag( 0 );
				break;
			case BUTTON_TYPE.Unit3:
				if ( m_TagCastable ) UseTag( 1 );
				break;
			}
		}
		
		m_UIEventList.Clear();
	}
	
	public void UseSkill( int index )
	{
		// Fires only when the skill's charge Progress has reached 1, otherwise the press is
		// ignored; index is 1 or 2 as passed by LogicUpdate.
		if( m_ObjectManager.CurrentPC.Skills[ index ].Progress >= 1f )
			m_TriggerManager.IssueOrder( OrderType.Skill, index );
	}
	public void UseAssistSkill( int index )	// 어시스트 스킬 쓰기 index 0: 2번 첩보원 / 1: 3번 첩보원
	{
		if ( m_ReservedPCInfos[ index ] == null || m_ReservedPCInfos[ index ].m_Logic == null )
			return;
		// The slot's character ID is converted to that character's position in the selected party
		// list, which is the index TriggerManager takes.
		int reservedPCKeyID = m_ReservedPCInfos[ index ].m_Logic.Data.ID;
		int reservedPCIndex = UserStatus.SelectedPlayerCharacters.IndexOf(reservedPCKeyID);
		
		m_TriggerManager.IssueAssistOrder( reservedPCIndex );
	}
	public void UseTag( int index ) // 태그 index 0: 2번 첩보원 / 1: 3번 첩보원
	{
		if ( m_ReservedPCInfos[ index ] == null || m_ReservedPCInfos[ index ].m_Logic == null )
			return;
		
		int reservedPCKeyID = m_ReservedPCInfos[ index ].m_Logic.Data.ID;
		int reservedPCIndex = UserStatus.SelectedPlayerCharacters.IndexOf(reservedPCKeyID);
		
		// The change is recorded for replay before it is applied.
		ReplayRecorder.ChangePC(reservedPCIndex);
		
		m_TriggerManager.ChangePC( reservedPCIndex );
	}

	//camera update
	public void UpdateCamera()
	{
		m_CurrentPCInfo.UpdateHPBarPosition();
		
		m_StageInfo.UpdateCamera();
	}

	public void AddGUIEffectExceptCurrentPC( Vector3 startPos, string effectName )
	{
		// Start and target share z 70 so each effect flies in one plane from startPos to a shown
		// reserved-character slot; hidden slots get none, and one effect type per slot is picked
		// at random.
		startPos.z = 70.0f;
		foreach( GameUI_ReservedPCInfo reservedPCInfo in m_ReservedPCInfos )
		{
			if ( ! reservedPCInfo.gameObject.active )
				continue;
		
			Vector3 targetPos = reservedPCInfo.gameObject.transform.position;
			targetPos.z = 70.0f;
			
			GameObject effect = ObjectPool.GetByPrefabName( effectName, false );
			effect.transform.position = startPos;
		
			LCEffectorExC effector = effect.GetComponent<LCEffectorExC>();
			int i = UnityEngine.Random.Range(0, effector.m_EffectTypes.Length);
		
			effector.m_EffectTypes[i].m_StartValue = startPos;
			effector.m_EffectTypes[i].m_EndValue = targetPos;

			effector.StartEffect(i);
		}
	}
	
	void Update()
	{
		// for android backbutton
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape (the Android back button) toggles the pause screen: pause when hidden, resume
			// when shown.
			if( ! m_PauseScreen.gameObject.active )
				m_PauseScreen.Pause();
			else
				m_PauseScreen.Resume();
		}
	}
}
