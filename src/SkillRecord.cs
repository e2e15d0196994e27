/*
 * Tracks one skill handler's type and action type, plus a GameTimer built from the action data
 * unless the action is OnHit. Cast starts the timer and Update advances it. Without a timer,
 * Enabled and Update return false and Cast does nothing.
 */
using System;

public class SkillRecord
{
    private GameTimer m_Timer;
    private SkillHandlerType m_HandlerType;
    private SkillActionType m_ActionType;

    public SkillRecord(Data_SkillHandler data)
    {
        m_HandlerType = data.HandlerType;
        Data_SkillActionType actionData = DataDB.FindSkillActionType(data.ActionType);
        if (actionData != null)
            m_ActionType = actionData.Type;

        if (actionData != null && actionData.Type != SkillActionType.OnHit)
        {
            m_Timer = new GameTimer(actionData);
        }
    }

    public SkillRecord(int testIndex)
    {
        // 테스트 스킬
    }

    public bool Enabled
    {
        get
        {
            return m_Timer != null && m_Timer.Enabled;
        }
    }

    public SkillHandlerType HandlerType
    {
        get
        {
            return m_HandlerType;
        }
    }

    public SkillActionType ActionType
    {
        get
        {
            return m_ActionType;
        }
    }

    public void Cast()
    {
        if(m_Timer != null)
            m_Timer.Start();
    }

    public bool Update(float deltaTime)
    {
        if (m_Timer == null)
            return false;

        return m_Timer.Update(deltaTime);
    }
}
