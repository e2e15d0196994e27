/*
 * A yes/no popup. Init disables the owner's input, shows the popup with its text and stores a
 * callback. A Yes press runs the callback, and either button then calls Exit, which hides the
 * popup, restores the owner's input and pops it from PopupUIManager.
 */
using UnityEngine;

public class YesNoPopupUIListener : LCEventListenerC, IPopup
{
    private enum BTN_ID
    {
        Yes,
        No
    }

    /// <summary>
    /// Set by Init, so Exit needs Init to have run first.
    /// </summary>
    private LCEventListenerC m_Owner;
    public LCTextLineC m_TxtDesc;
    public YesConfirm m_Confirm;

    public void SetLanguage()
    {
        FONTLANGUAGE FontLanguage = FONTLANGUAGE.MAX;

        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                FontLanguage = FONTLANGUAGE.ENGLISH;

                m_TxtDesc.m_LineWidth = 24;
                m_TxtDesc.m_LineSpace = 1.0f;
                break;

            case LanguageType.Ko_KR:
                FontLanguage = FONTLANGUAGE.KOREAN;

                m_TxtDesc.m_LineWidth = 19;
                m_TxtDesc.m_LineSpace = 1.5f;
                break;

            case LanguageType.Ja_JP:
                FontLanguage = FONTLANGUAGE.JAPANESE;

                m_TxtDesc.m_LineWidth = 13;
                m_TxtDesc.m_LineSpace = 0.9f;
                break;
        }
        m_TxtDesc.m_FontLanguage = FontLanguage;
    }

    public void Init(LCEventListenerC owner, string text, YesConfirm confirm)
    {
        SetLanguage();
        m_Owner = owner;
        m_Owner.m_InputEnable = false;
        gameObject.SetActiveRecursively(true);
        m_Confirm = confirm;

        m_TxtDesc.Text = text;

        // Text that wraps to more than six lines switches to the medium font and a width 10 larger
        // (English 24 becomes 34). It is then reassigned so it wraps again.
        if (m_TxtDesc.m_LineCount > 6)
        {
            m_TxtDesc.m_FontSize = FONTSIZE.MEDIUM;
            m_TxtDesc.m_LineWidth += 10;
            m_TxtDesc.Text = text;
        }
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        // Only a complete tap, down and then up, triggers a button.
        if (eventType == TouchEventType.Down_And_Up)
        {
            switch ((BTN_ID)eventID)
            {
                case BTN_ID.Yes:
                    // The callback runs while the popup is still active and the owner's input is
                    // still off.
                    m_Confirm();
                    Exit();
                    break;

                case BTN_ID.No:
                    Exit();
                    break;
            }
        }
    }

    public void Exit()
    {
        gameObject.SetActiveRecursively(false);
        m_Owner.m_InputEnable = true;
        PopupUIManager.ListPop();
    }
}
