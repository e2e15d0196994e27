/*
 * Drives a popup that sells one of two character slot unlocks for coin and crystal. Init picks the
 * item and texts from the slot index, caches its price and shows it. UnlockSlot checks both
 * currencies against that cached price and, if they cover it, spends them, grants the item and
 * saves. Both outcomes close the popup.
 */
using UnityEngine;


public class SlotUnlockUIListener : LCEventListenerC, IPopup
{
    enum Btn_ID { Exit, UnlockSlot, }

    CharUIListener m_Owner;
    
    public LCTextC m_TxtTitle;
    public LCTextLineC m_TxtDesc;
    public LCTextC m_TxtMoneyCost;
    public LCTextC m_TxtCrystalCost;
    public LCButtonC m_BtnUnlockSlot;

    Data_GameItemPrice m_ItemPrice;
    int m_SlotIndex;

    public void SetLanguage()
    {
        FONTLANGUAGE fontLanguage = FONTLANGUAGE.MAX;
        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                m_TxtDesc.m_LineSpace = 1f;
                m_TxtDesc.m_LineWidth = 45;
                // Only Japanese shrinks the title characters, to 0.9.
                m_TxtTitle.m_TextObj.characterSize = 1f;

                fontLanguage = FONTLANGUAGE.ENGLISH;
                break;
            case LanguageType.Ko_KR:
                m_TxtDesc.m_LineSpace = 1.2f;
                m_TxtDesc.m_LineWidth = 40;
                m_TxtTitle.m_TextObj.characterSize = 1f;

                fontLanguage = FONTLANGUAGE.KOREAN;
                break;
            case LanguageType.Ja_JP:
                m_TxtDesc.m_LineSpace = 0.9f;
                m_TxtDesc.m_LineWidth = 33;
                m_TxtTitle.m_TextObj.characterSize = 0.9f;

                fontLanguage = FONTLANGUAGE.JAPANESE;
                break;
        }

        m_TxtDesc.m_FontLanguage = fontLanguage;
        m_TxtTitle.m_FontLanguage = fontLanguage;
    }
    
    /// <summary>
    /// Slot index 1 selects the Slot2 unlock item; any other index selects the Slot3 item. The
    /// price is read at level 0 of the item's pricing.
    /// </summary>
    public void Init(CharUIListener owner, int slotIndex)
    {
        gameObject.SetActiveRecursively(true);
        SetLanguage();

        if (slotIndex == 1)
        {
            m_ItemPrice = DataDB.FindeGameItemPrice(ProfileDB.FindGameItemProfile(KeyChain.ITEM_CHARACTER_Slot2_Unlock).Pricing_ID, 0);
            m_TxtTitle.Text = (TextDB.FindText(KeyChain.TEXT_DISPLAY_SLOT_UNLOCK1_Title));
            m_TxtDesc.Text = (TextDB.FindText(KeyChain.TEXT_DISPLAY_SLOT_UNLOCK1_Description));
        }
        else
        {
            m_ItemPrice = DataDB.FindeGameItemPrice(ProfileDB.FindGameItemProfile(KeyChain.ITEM_CHARACTER_Slot3_Unlock).Pricing_ID, 0);
            m_TxtTitle.Text = (TextDB.FindText(KeyChain.TEXT_DISPLAY_SLOT_UNLOCK2_Title));
            m_TxtDesc.Text = (TextDB.FindText(KeyChain.TEXT_DISPLAY_SLOT_UNLOCK2_Description));
        }

        m_TxtMoneyCost.Text = (m_ItemPrice.Currency_Coin.ToString());
        m_TxtCrystalCost.Text = (m_ItemPrice.Currency_Crystal.ToString());
        // Stored for UnlockSlot, which picks the same item with the same test.
        m_SlotIndex = slotIndex;

        m_Owner = owner;
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        switch ((Btn_ID)eventID)
        {
            case Btn_ID.Exit:
                Exit();
                break;
            case Btn_ID.UnlockSlot:
                UnlockSlot();
                break;
        }
    }

    public void Exit()
    {
        gameObject.SetActiveRecursively(false);
        m_Owner.InitListener();
        PopupUIManager.ListPop();
    }

    /// <summary>
    /// Must follow Init, which sets m_ItemPrice, m_SlotIndex and m_Owner.
    /// </summary>
    public void UnlockSlot()
    {
        GameItem item;

        if (m_SlotIndex == 1)
        {
            item = UserStatus.GetGameItem(KeyChain.ITEM_CHARACTER_Slot2_Unlock);
        }
        else
        {
            item = UserStatus.GetGameItem(KeyChain.ITEM_CHARACTER_Slot3_Unlock);
        }

        GameItem coin = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
        GameItem crystal = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);

        if (coin.Remain >= m_ItemPrice.Currency_Coin && crystal.Remain >= m_ItemPrice.Currency_Crystal)
        {
            m_Owner.m_CashInfo.SubMoney(GameItemSubtractReason.Consume, m_ItemPrice.Currency_Coin);
            m_Owner.m_CashInfo.SubCrystal(GameItemSubtractReason.Consume, m_ItemPrice.Currency_Crystal);

            // The slot counts as unlocked once this item's count is raised.
            item.AddValue(GameItemAddReason.Purchase, 1);

            KeyValueManager.Save();
        }
        else
        {
            PopupUIManager.CreateNotEnoughUIPopup(m_Owner);
        }

        // Runs whether or not the purchase succeeded.
        Exit();
    }
}
