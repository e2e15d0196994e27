/*
 * Shows the daily-bonus popup with the owner's input blocked; a tap closes it and then opens the
 * reward popup for the day's bonus.
 */
using UnityEngine;

public class DailyBonusUIListener : LCEventListenerC, IPopup
{
    private LCEventListenerC m_Owner;
    public LCTextC m_TxtDailyBonus;
    public LCEffectorC m_EffectBox;

	// 언어 설정
    public void SetLanguage()
    {
        // Languages other than the three handled leave FONTLANGUAGE.MAX.
        FONTLANGUAGE language = FONTLANGUAGE.MAX;
        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                language = FONTLANGUAGE.ENGLISH;
				break;
            case LanguageType.Ko_KR:
                language = FONTLANGUAGE.KOREAN;
				break;
            case LanguageType.Ja_JP:
                language = FONTLANGUAGE.JAPANESE;
				break;
        }

        m_TxtDailyBonus.m_FontLanguage = language;
        m_TxtDailyBonus.Text = TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_REWARD_POPUP_DAILY"));
    }

    #region IPopup
    public void Init(LCEventListenerC owner)
    {
        m_Owner = owner;
        m_Owner.m_InputEnable = false;

        SetLanguage();

        gameObject.SetActiveRecursively(true);
        m_EffectBox.StartEffect(0); // 상자 이펙트
    }
    #endregion

    #region LCEventListenerC
    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        if( eventType == TouchEventType.Down_And_Up)    Exit();
    }
    #endregion

    public void Exit()
    {
        gameObject.SetActiveRecursively(false);
        m_Owner.m_InputEnable = true;
        PopupUIManager.ListPop();
        m_EffectBox.StopEffect();

		// daily bonus 설정
        Data_EventReward bonus = DataDB.FindEventReward(KeyChain.StringKeyToIntKey("EVENT_DAILY_BONUS"), UserStatus.DailyEventCount);
        // Coins and crystals come from the daily bonus event reward for the current
        // UserStatus.DailyEventCount. The reward popup opens with the same owner after this popup
        // is popped.
        PopupUIManager.CreateRewardUIListener(m_Owner, EventRewardType.Daily, bonus.Reward_Coin, bonus.Reward_Crystal);
    }
}
