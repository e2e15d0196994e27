/*
 * Panel for the reserve PC: a tag button with the PC's portrait, an assist-skill button and an HP
 * bar. After binding, it shows the panel and textures and starts enabled or disabled to match
 * whether the PC is alive. Messages from the bound component then update the cooldowns and turn
 * the controls off on death and back on at revive.
 */
using System;
using UnityEngine;

public class GameUI_ReservedPCInfo : GameUI_LogicComponentInfo
{
    public GameObject m_Panel;

    public GameUISkillButton m_TagButton;

    public GameUISkillButton m_AssistButton;

    public GameUIHPBar m_HPBar;

    void Start()
    {
        RegisterProcessor(typeof(MessageCastSkill), Process_MessageCastSkill);
        RegisterProcessor(typeof(MessageDead), Process_MessageDead);
        RegisterProcessor(typeof(MessageRevive), Process_MessageRevive);
    }

    void Update()
    {
        if (m_Logic != null)
        {
            m_HPBar.Progress = m_Logic.HP / m_Logic.MaxHP;
        }


        ProcessMessage();
    }

    public override void OnSetLogicComponent()
    {
        if (m_Logic == null)
        {
            m_Panel.SetActiveRecursively(false);
        }
        else
        {
            m_Panel.SetActiveRecursively(true);

            var unit = m_Logic.Data as Data_Unit;
            // For example, "ABC" gives "ABC_CLASSIC_NORMAL", and the disabled texture replaces
            // every "NORMAL" with "DEATH".
            string skillImage = string.Format("{0}_CLASSIC_NORMAL", unit.FacialSet);
            m_TagButton.SetSkillTexture(skillImage);
            m_TagButton.m_DisabledTexture = skillImage.Replace("NORMAL", "DEATH");

            m_AssistButton.SetProgressBySkill(m_Logic.AssistSkill);
            m_HPBar.Progress = m_Logic.HP / m_Logic.MaxHP;

            SetEnable(m_Logic.IsAlive);
        }
    }

    void Process_MessageCastSkill(Message message)
    {
        var mCastSkill = message as MessageCastSkill;
        var skill = mCastSkill.Skill;

        // Only assist skills matter here. Casting one also puts the tag button on the skill's
        // action timer, so tagging waits until the assist action ends.
        if (skill.Data.IsAssist == false)
            return;

        m_AssistButton.SetProgressBySkill(skill);
        m_TagButton.SetProgressByGameTimer(skill.ActionTimer);
    }

    void Process_MessageDead(Message message)
    {
        SetEnable(false);
    }

    void Process_MessageRevive(Message message)
    {
        MessageRevive mRevive = (MessageRevive)message;
        // The assist cooldown is reset only when the revive says skills are usable; the controls
        // are re-enabled either way.
        if (mRevive.m_IsSkillUsable == true)
        {
            m_AssistButton.SetUsable();
        }

        SetEnable(true);
    }

    public void SetEnable(bool status)
    {
        m_AssistButton.Enabled = status;
        m_HPBar.Enabled = status;

        m_TagButton.Enabled = status;
    }

    public void SetTagCooltime(GameTimer timer)
    {
        m_TagButton.SetProgressByGameTimer(timer);
    }
}
