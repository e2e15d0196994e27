/*
 * Shows a purchase popup for the platinum pass. Init looks up the pass price in DataDB and
 * displays it, hides the sale badge and arrow unless IAPHandler reports a sale, and disables the
 * owner's input. OnEvent either starts the purchase through IAPHandler or calls Exit. Exit gives
 * input back to the owner, opens episode select and pops the popup list.
 */
using UnityEngine;

public class BuyAllEpisodeUIListener : LCEventListenerC, IPopup
{
    public LCEventListenerC m_Owner;
    public LCTextC m_TxtCost;
    public LCTextC m_TxtDescription;

    public MeshRenderer m_SaleBadge;
    public MeshRenderer m_SaleArrow;

    private Data_IAPPricing m_iapData;

    private enum Button_ID
    {
        Unlock,
        Exit,
    }

    public void SetLanguage()
    {
        // If the user's language is none of the three handled below, the description keeps
        // FONTLANGUAGE.MAX.
        FONTLANGUAGE fontLanguage = FONTLANGUAGE.MAX;
        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                fontLanguage = FONTLANGUAGE.ENGLISH;
                break;

            case LanguageType.Ko_KR:
                fontLanguage = FONTLANGUAGE.KOREAN;
                break;

            case LanguageType.Ja_JP:
                fontLanguage = FONTLANGUAGE.JAPANESE;
                break;
        }
        m_TxtDescription.m_FontLanguage = fontLanguage;
    }

    public void Init(LCEventListenerC owner)
    {
        SetLanguage();
        m_Owner = owner;
        // The owner stays without input while this popup is open; Exit restores it through
        // InitListener.
        m_Owner.m_InputEnable = false;
        m_iapData = DataDB.IAPPricing[KeyChain.IAP_Platinum_pass];
        m_TxtCost.Text = "US$ " + m_iapData.Price.ToString();
        // The badge and arrow are only turned off here, never back on, so they stay as the scene
        // left them when a sale is running.
        if (!IAPHandler.IsPlatinumOnSale())
        {
            m_SaleBadge.enabled = false;
            m_SaleArrow.enabled = false;
        }

        m_TxtDescription.Text = TextDB.FindText(KeyChain.TEXT_UI_EP_Purchase_Subtitle);
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        switch ((Button_ID)eventID)
        {
            case Button_ID.Exit:
                Exit();
                break;

            case Button_ID.Unlock:
                // The platinum pass profile is assigned to IAPHandler before IAP_Send, so the send
                // call sees the matching profile.
                IAPHandler.IAPProfile = ProfileDB.IAPProfiles[KeyChain.IAP_Platinum_pass];
                IAPHandler.IAP_Send(KeyChain.IAP_Platinum_pass);
                break;
        }
    }

    public void Exit()
    {
        m_Owner.InitListener();
        gameObject.SetActiveRecursively(false);
        UIController.Instance.CreateEpisodeSelect();
        PopupUIManager.ListPop();
    }
}
