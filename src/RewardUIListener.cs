/*
 * Shows a reward popup that credits coins and crystals while blocking input on the window that
 * opened it. Init takes the owner's input, shows the popup and sets fonts and texts for the reward
 * type. It then credits any positive amount through the cash info UI and saves. A Down_And_Up
 * touch calls Exit, which hides the popup, returns input to the owner and pops it from
 * PopupUIManager.
 */
using UnityEngine;

public class RewardUIListener : LCEventListenerC, IPopup
{
	private LCEventListenerC m_Owner;
	public LCTextC m_TxtCoin;
	public LCTextC m_TxtCrystal;
	public LCTextC m_TxtGetReward;
	public LCTextC m_TxtRewardType;

	public void SetLanguage()
	{
        // Any language other than the three listed keeps FONTLANGUAGE.MAX.
        FONTLANGUAGE language = FONTLANGUAGE.MAX;
        switch (UserStatus.Language)
        {
		case LanguageType.En_US: language = FONTLANGUAGE.ENGLISH; break;
		case LanguageType.Ko_KR: language = FONTLANGUAGE.KOREAN; break;
		case LanguageType.Ja_JP: language = FONTLANGUAGE.JAPANESE; break;
        }
        m_TxtRewardType.m_FontLanguage = language;
        m_TxtGetReward.m_FontLanguage = language;

		m_TxtGetReward.Text = TextDB.FindText(KeyChain.TEXT_REWARD_POPUP_Title);
	}

	public void Init(LCEventListenerC owner, EventRewardType type, int coin, int crystal)
	{
		if(owner != null)
		{
			m_Owner = owner;
			m_Owner.m_InputEnable = false;
		}
		else
			m_Owner = null;

		gameObject.SetActiveRecursively(true);
		
		SetLanguage();

		// Facebook shows no type text, and a type not listed here leaves the previous text in
		// place.
		switch( type )
		{
		case EventRewardType.Daily:
			m_TxtRewardType.Text = TextDB.FindText(KeyChain.TEXT_REWARD_POPUP_Daily);
			break;
		case EventRewardType.Facebook:
			m_TxtRewardType.Text = string.Empty;
			break;
		case EventRewardType.Kakao:
			m_TxtRewardType.Text = TextDB.FindText(KeyChain.TEXT_REWARD_POPUP_Kakao);
			break;
		case EventRewardType.NaverStore:
			m_TxtRewardType.Text = TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_REWARD_POPUP_NSTORE"));
			break;
		case EventRewardType.OllehMarket:
			m_TxtRewardType.Text = TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_REWARD_POPUP_OLLEH"));
			break;
		case EventRewardType.Metaps:
			m_TxtRewardType.Text = TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_REWARD_POPUP_METAPS"));
			break;
		case EventRewardType.AppDriver:
			m_TxtRewardType.Text = TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_REWARD_POPUP_APPDRIVER"));
			break;
		}

		// A zero amount still shows as "+0" but is not credited.
		m_TxtCoin.Text = string.Format("+{0}", coin);
		m_TxtCrystal.Text = string.Format("+{0}", crystal);

		if( coin > 0 )
			UIController.Instance.m_CashInfoUIListener.AddMoney(GameItemAddReason.Promotion, coin, true);

		if( crystal > 0 )
			UIController.Instance.m_CashInfoUIListener.AddCrystal(GameItemAddReason.Promotion, crystal, true);

		KeyValueManager.Save();
	}

	public override void OnEvent (int eventID, TouchEventType eventType)
	{
		if(eventType == TouchEventType.Down_And_Up)
			Exit();
	}

	public void Exit()
	{
		gameObject.SetActiveRecursively(false);

		if(m_Owner != null)
			m_Owner.m_InputEnable = true;

		PopupUIManager.ListPop();
	}
}
