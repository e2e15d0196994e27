/*
 * Base for UI scripts bound to one LogicComponent: rebinding unregisters the old component,
 * registers the new one, then always calls the subclass hook, even for null.
 */
using UnityEngine;

/// <summary>LogicComponent를 관찰하고 있다가, 값이 변경될때 자신의 UI를 갱신하는 스크립트</summary>
public abstract class GameUI_LogicComponentInfo : MessageHandler
{
    [HideInInspector]
    public LogicComponent m_Logic;

    public void SetLogicComponent(LogicComponent lc)
    {
        if (m_Logic != null)
        {
            m_Logic.Unregister(this);
        }

        m_Logic = lc;

        if (m_Logic != null)
        {
            m_Logic.Register(this);
        }

        OnSetLogicComponent();
    }

    public abstract void OnSetLogicComponent();
}
