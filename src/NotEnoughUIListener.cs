/*
 * Runs a popup that shows a localized error text over an owning screen and turns off that screen's
 * input while it is open. Any of its buttons closes the popup and hands control back to the owner;
 * two of them then also open the shop's resources tab for that owner.
 */
using UnityEngine;

public class NotEnoughUIListener : LCEventListenerC, IPopup
{
    private LCEventListenerC m_Owner;
    
    public LCTextLineC m_TxtError;
    public GameObject m_BlockScreen;

    public void SetLanguage()
    {
        // An unlisted language leaves the font at MAX.
        FONTLANGUAGE lang = FONTLANGUAGE.MAX;
        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                lang = FONTLANGUAGE.ENGLISH;
                break;
            case LanguageType.Ko_KR:
                lang = FONTLANGUAGE.KOREAN;
                break;
            case LanguageType.Ja_JP:
                lang = FONTLANGUAGE.JAPANESE;
                break;
        }
        m_TxtError.m_FontLanguage = lang;
    }


    public void Init(LCEventListenerC owner)
    {
        SetLanguage();

        m_TxtError.Text = TextDB.FindText(KeyChain.TEXT_Error_01);
        m_Owner = owner;
        // The owner's input is turned off here, and Exit hands control back by calling the owner's
        // InitListener.
        m_Owner.m_InputEnable = false;
        gameObject.SetActiveRecursively(true);
        m_BlockScreen.SetActiveRecursively(false);
    }
    private enum Button_ID
    {
        OK = 0,
        GetCrystal = 1,
        GetMoney = 2,
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        if(eventType == TouchEventType.Down_And_Up)
        {
            switch((Button_ID)eventID)
            {
                case Button_ID.OK:
                    Exit();
                    break;
                case Button_ID.GetCrystal:
                    // Exit runs before GotoShop, so the owner is reset and this popup popped
                    // before the shop is created for the same owner.
                    Exit();
                    GotoShop();
                    break;
                case Button_ID.GetMoney:
                    Exit();
                    GotoShop();
                    break;
            }
            // The click sound plays for every released touch, including ids outside Button_ID.
            UIController.Instance.PlaySFX("SFX_UI_BUTTON", 0);
        }
    }
    public void Exit()
    {
        m_Owner.InitListener();
        gameObject.SetActiveRecursively(false);
        PopupUIManager.ListPop();
    }
    public void GotoShop()
    {
        PopupUIManager.CreateShop(m_Owner, Shop_Tab_Type.RESOURCES, -1);
    }
}
