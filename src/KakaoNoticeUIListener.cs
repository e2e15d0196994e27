/*
 * Shows a notice popup with its effects running, blocking the owner's input until a tap hides it
 * and pops the popup stack.
 */
using UnityEngine;

public class KakaoNoticeUIListener : LCEventListenerC, IPopup
{
    private LCEventListenerC m_Owner;
    public LCEffectorC m_NoticeEffect;

    #region IPopup
    public void Init(LCEventListenerC owner)
    {
        m_Owner = owner;
        m_Owner.m_InputEnable = false;
        // All notice effects are started before the popup object is activated.
        m_NoticeEffect.StartEffectAll();

        gameObject.SetActiveRecursively(true);
    }
    #endregion

    #region LCEventListenerC
    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        if(eventType == TouchEventType.Down_And_Up) Exit();
    }
    #endregion

    public void Exit()
    {
        gameObject.SetActiveRecursively(false);
        m_Owner.m_InputEnable = true;
        PopupUIManager.ListPop();
    }
}
