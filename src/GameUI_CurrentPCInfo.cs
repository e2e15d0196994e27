/*
 * Shows the HP bar and two skill buttons for the PC currently under control. It gets updates from
 * the LogicComponent it is bound to, through the base class. Start registers handlers for
 * skill-cast and revive messages and hides the HP panel until a component is set. Update drains
 * the message queue and then refreshes both HP bars every frame. OnSetLogicComponent rebuilds the
 * skill panels for the new PC. HideSkills and ShowSkills toggle the panels and record the choice
 * in m_IsSkillVisible, which OnSetLogicComponent respects.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>현재 조작하는 PC.</summary>
public class GameUI_CurrentPCInfo : GameUI_LogicComponentInfo
{
    public GameObject m_HPBarPanel;
    public GameUIHPBar m_HPBar;
    public GameUIHPBar m_HPBarOverlay;

    public GameObject[] m_SkillPanels;
    public GameUISkillButton[] m_SkillButtons;

    Transform m_HPBarPanelTransform;
	Transform m_CurrentPCTransform;

    /// <summary>
    /// When false, OnSetLogicComponent leaves the skill panels alone, so they stay hidden across PC
    /// changes.
    /// </summary>
    bool m_IsSkillVisible = true;

    void Start()
    {
        RegisterProcessor(typeof(MessageCastSkill), Process_MessageCastSkill);
        RegisterProcessor(typeof(MessageRevive), Process_MessageRevive);

        m_HPBarPanelTransform = m_HPBarPanel.transform;
        m_HPBarPanel.SetActiveRecursively(false);
    }

    void Update()
    {
        ProcessMessage();

        if (m_Logic != null)
        {
            // The main bar and its overlay always get the same fraction.
            float newProgress = m_Logic.HP / m_Logic.MaxHP;
            m_HPBar.Progress = newProgress;
            m_HPBarOverlay.Progress = newProgress;
        }
    }

    /// <summary>
    /// Must be called from outside whenever the PC or camera moves. The panel follows the PC's
    /// local position, shifted by the camera offset on x and 28 units lower, while keeping its own
    /// z.
    /// </summary>
    public void UpdateHPBarPosition()
    {

        if (m_CurrentPCTransform != null)
        {
            Vector3 zPosition = m_HPBarPanelTransform.localPosition;
            Vector3 currentPosition = m_CurrentPCTransform.localPosition;
            currentPosition.x = currentPosition.x + CameraManager.CurrentPosition;
            currentPosition.y = currentPosition.y - 28;
            currentPosition.z = zPosition.z;
            m_HPBarPanelTransform.localPosition = currentPosition;
        }
	}
	
    public override void OnSetLogicComponent()
    {
        bool enable = true;

        if (m_Logic == null)
        {
            foreach (var SkillPanel in m_SkillPanels)
            {
                SkillPanel.SetActiveRecursively(false);
            }

            m_HPBarPanel.SetActiveRecursively(false);
            m_CurrentPCTransform = null;
        }
        else
        {
            m_CurrentPCTransform = m_Logic.gameObject.transform;

            if (m_IsSkillVisible)
            {
                // Panels 0 and 1 show Skills[1] and Skills[2]; Skills[0] never gets a panel here.
                for (int i = 0; i < 2; ++i)
                {
                    Skill skill = m_Logic.Skills[1 + i];

                    // A panel is shown only when its skill exists and is enabled.
                    m_SkillPanels[i].SetActiveRecursively(skill != null && skill.IsEnabled == enable);

                    if (m_SkillPanels[i].active == true)
                    {
                        Data_Unit unit = m_Logic.Data as Data_Unit;

                        // For example, slot 0 with a facial set of "ABC" loads the texture
                        // "skill_01_abc".
                        string skillImage = string.Format("skill_0{0}_{1}", i + 1, unit.FacialSet.ToLower());
                        m_SkillButtons[i].SetSkillTexture(skillImage);
                        m_SkillButtons[i].SetProgressBySkill(skill);
                    }
                }
            }

            m_HPBarPanel.SetActiveRecursively(true);

            float newProgress = m_Logic.HP / m_Logic.MaxHP;
            m_HPBar.Progress = newProgress;
            m_HPBarOverlay.Progress = newProgress;
        }

    }

    public void HideSkills()
    {
        m_IsSkillVisible = false;

        foreach (var SkillPanel in m_SkillPanels)
        {
            SkillPanel.SetActiveRecursively(false);
        }
    }

    public void ShowSkills()
    {
        m_IsSkillVisible = true;

        foreach (var SkillPanel in m_SkillPanels)
        {
            SkillPanel.SetActiveRecursively(true);
        }

        // Turning every panel on first and then rerunning OnSetLogicComponent hides the ones whose
        // skill is missing or disabled, or all of them when no component is bound.
        OnSetLogicComponent();
    }

    void Process_MessageCastSkill(Message message)
    {
        var mCastSkill = message as MessageCastSkill;
        var skill = mCastSkill.Skill;
        // Only skill orders 1 and 2 have buttons, matching the Skills[1 + i] mapping; any other
        // order is ignored.
        if (skill.Order < 1 || skill.Order > 2)
            return;

        var skillPanel = m_SkillPanels[skill.Order - 1];
        var skillButton = m_SkillButtons[skill.Order - 1];

        if (skillPanel.active == true)
        {
            skillButton.SetProgressBySkill(skill);
        }
    }

    void Process_MessageRevive(Message message)
    {
        MessageRevive mRevive = (MessageRevive)message;
        // A revive without the skill-usable flag leaves the cooldowns running.
        if (mRevive.m_IsSkillUsable == false)
            return;

        for (int i = 0; i < m_SkillPanels.Length; ++i)
        {
            // Inactive panels are skipped, so hidden or missing skills are not reset.
            if (m_SkillPanels[i].active == true)
            {
                m_SkillButtons[i].SetUsable();
            }
        }
    }
}
