/*
 * Stage processor that shows one allied object's health on the mini-game progress bar. Init must
 * run before Update. It hides the boss and tutorial panels, shows the mini-game panel at full
 * progress, looks the object up by KeyChain.SUMMONEE_Father and sets the stage timer. Update keeps
 * searching the player units until the object appears, then writes HP over MaxHP as the bar's
 * progress. The message hooks do nothing.
 */
using UnityEngine;

public class StageMessageProcessor_SaveFather : StageMessageProcessor
{
	private LogicComponent m_FatherLogic = null;

	private ObjectManager m_objectManager = null;

	private float m_FatherHealthRatio = 1;

	public StageMessageProcessor_SaveFather(GameUI_StageInfo info, GUI_Timer timer) : base(info, timer)
	{
	}

	public override void Init()
	{
		m_objectManager = TriggerManager.ObjectManagerInstance;

		m_Info.m_BossHPBarPanel.SetActiveRecursively(false);
		m_Info.m_TutorialProgressPanel.SetActiveRecursively(false);
		m_Info.m_MiniGameProgressPanel.SetActiveRecursively(true);
		m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_father";
		m_Info.m_MiniGameProgressBar.Text = MakeString();
		m_Info.m_MiniGameProgressBar.Progress = 1.0f;

		// This can find nothing if the object is not present yet; Update then searches again.
		m_FatherLogic = m_objectManager.FindObjectByObjectID(KeyChain.SUMMONEE_Father);

		m_Timer.SetTimerType(TimerType.StageTime, -1);
	}

	public override void Update()
	{
		// With no player units, the bar keeps its last progress.
		if (m_objectManager.PlayerUnitList.Count <= 0) return;

		if (m_FatherLogic == null)
		{
			foreach (LogicComponent kc in m_objectManager.PlayerUnitList)
			{
				// There is no break, so if several units match, the last one in the list is kept.
				if (kc.Data.ID == KeyChain.SUMMONEE_Father)
				{
					m_FatherLogic = kc;
				}
			}
		}

		if (m_FatherLogic == null) return;

		// For example, HP 300 of MaxHP 1200 shows 0.25.
		m_FatherHealthRatio = m_FatherLogic.HP / m_FatherLogic.MaxHP;
		m_Info.m_MiniGameProgressBar.Text = MakeString();
		m_Info.m_MiniGameProgressBar.Progress = m_FatherHealthRatio;
	}

	public override void OnMessageBirth(MessageBirth message)
	{
	}

	public override void OnMessageDead(MessageDead message)
	{
	}

	public override void OnMessageCastSkill(MessageCastSkill message)
	{
	}

	public override void OnMessageHit(MessageHit message)
	{
	}

	public override void OnMessageWaveStart(MessageWaveStart message)
	{
	}

	public override void OnMessageWaveFlee(MessageWaveFlee message)
	{
	}

	public override void OnMessageWaveEnd(MessageWaveEnd message)
	{
	}

	public override void OnMessageCollect(MessageCollect message)
	{

	}

	private static string MakeString()
	{
		return "Father HP";
	}
}
