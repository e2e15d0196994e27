/*
 * Shows an error message with the owner's input disabled until a tap closes it, using line width
 * and spacing chosen per language.
 */
using UnityEngine;

/// <summary>
/// 에러 팝업
/// </summary>
public class ErrorPopupUIListener : LCEventListenerC, IPopup
{
    private LCEventListenerC m_Owner;
    public LCTextLineC m_TxtError;

    public void SetLanguage()
    {
        // Each handled language sets its own wrap width and spacing, e.g. Korean wraps at 19 with
        // 1.5 spacing; any other language keeps the existing values and gets FONTLANGUAGE.MAX.
        FONTLANGUAGE language = FONTLANGUAGE.MAX;
        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                m_TxtError.m_LineWidth = 24;
                m_TxtError.m_LineSpace = 1f;
                language = FONTLANGUAGE.ENGLISH;
				break;
            case LanguageType.Ko_KR:
                m_TxtError.m_LineWidth = 19;
                m_TxtError.m_LineSpace = 1.5f;
                language = FONTLANGUAGE.KOREAN;
				break;
            case LanguageType.Ja_JP:
                m_TxtError.m_LineWidth = 13;
                m_TxtError.m_LineSpace = 0.9f;
                language = FONTLANGUAGE.JAPANESE;
				break;
        }

        m_TxtError.m_FontLanguage = language;
    }


    #region IPopup
    public void Init(LCEventListenerC owner, string errorText)
    {
        // Language settings are applied before the text is assigned, so the first layout already
        // uses them.
        SetLanguage();

        m_Owner = owner;
        m_Owner.m_InputEnable = false;
        gameObject.SetActiveRecursively(true);
        m_TxtError.Text = errorText;
        // Over 6 lines, the popup switches to a medium font and adds 10 to the line width, so
        // Korean's 19 becomes 29. Text is then assigned again so it is laid out with the new
        // settings.
        if (m_TxtError.m_LineCount > 6)
        {
            // 6줄 이상 필요할 경우 폰트 사이즈를 줄입니다.
            m_TxtError.m_FontSize = FONTSIZE.MEDIUM;
            m_TxtError.m_LineWidth += 10;
            m_TxtError.Text = errorText;
        }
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
