/*
 * Shows the player's coin and crystal totals and animates them when they change. Init runs on
 * every enable: it reads both counts from UserStatus, formats them with thousands separators,
 * shrinks a text box when its number gets long, and places the shop and gamble labels for the
 * current language. AddMoney, AddCrystal, SubMoney and SubCrystal first change the stored GameItem
 * and write a "+n" or "-n" caption. They then call SetMoney or SetCrystal, which count the display
 * from the cached value up or down to the new stored count, update the cache and restart the add
 * effect. OnEffectEnd clears the caption when that effect finishes, and touches open the shop or
 * crystal popup unless the owning character UI is waiting on a tutorial.
 */
using UnityEngine;
using System.Collections;

public class CashInfoUIListener : LCEventListenerC 
{
	public LCEventListenerC m_Owner;
	public LCButtonC m_BtnShop;
	public LCButtonC m_BtnGamble;
	public LCTextC m_TxtCrystal;
	public LCTextC m_TxtMoney;

	public LCTextC m_TxtAddCrystal;
	public LCEffectorC m_EffectAddCrystal;
	public LCTextC m_TxtAddMoney;
	public LCEffectorC m_EffectAddMoney;
	public LCTextC m_TxtShopBtn;

	public Transform m_TxtBoxMoney;
	public Transform m_TxtBoxCrystal;
	public Transform m_TxtBoxShop;
	public Transform m_TxtBoxGamble;

	/// <summary>
	/// Last count written to the display, used as the start of the next count animation; SetMoney
	/// and SetCrystal replace it only after the animation has been started with the old value.
	/// </summary>
	private int m_CurrentMoney;
	private int m_CurrentCrystal;

	/// <summary>
	/// Length limits are in characters of the formatted text, commas included, and m_FixedBoxRatio
	/// is the scale removed for each character past the limit.
	/// </summary>
	private int m_MaxLangth = 7;
	private int m_MaxLangth_Crystal = 4;
	private float m_FixedBoxRatio = 0.082f;

	private enum Button_ID
	{
		Shop,
		Gamble
	}

	private enum EffectEnd_ID
	{
		MoneyEffect,
		CrystalEffect
	}

	private void OnEnable()
	{
		Init();
	}

	public void Init()
	{
		m_CurrentMoney = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin);
		m_CurrentCrystal = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal);

		m_TxtMoney.Text = string.Format("{0:###,###,###,##0}", m_CurrentMoney);

		// Example: 12345678 formats as "12,345,678", which is 10 characters, 3 over the limit, so
		// the scale is 1 - 3 * 0.082 = 0.754. When the text fits, the box keeps whatever scale it
		// already had.
		if(m_TxtMoney.Text.Length > m_MaxLangth)
		{
			float boxScaleRatio = (m_TxtMoney.Text.Length - m_MaxLangth) * m_FixedBoxRatio;
			float txtMoneyBoxRatio = 1f - boxScaleRatio;
			m_TxtBoxMoney.localScale = Vector3.one * txtMoneyBoxRatio;
		}
		m_TxtCrystal.Text = string.Format("{0:###,###,###,##0}", m_CurrentCrystal);

		if(m_TxtCrystal.Text.Length > m_MaxLangth_Crystal)
		{
			float boxScaleRatio = (m_TxtCrystal.Text.Length - m_MaxLangth_Crystal) * m_FixedBoxRatio;
			float txtMoneyBoxRatio = 1f - boxScaleRatio;
			m_TxtBoxCrystal.localScale = Vector3.one * txtMoneyBoxRatio;
		}


		SetLanguage();

		if(m_TxtShopBtn != null)
		{
			m_TxtShopBtn.Text = TextDB.FindText(KeyChain.TEXT_UI_Shop);
		}
	}

	public void SetLanguage()
	{
		// MAX stays as the font language for any language the switch does not list.
		FONTLANGUAGE language = FONTLANGUAGE.MAX;
		
		switch(UserStatus.Language)
		{
		case LanguageType.En_US:
		{
			language = FONTLANGUAGE.ENGLISH;
			
			if(m_TxtBoxShop != null)
			{
				m_TxtBoxShop.localPosition = new Vector3(0f, 2f, -10f);
				m_TxtBoxShop.localScale = Vector3.one;
			}
			
			if(m_TxtBoxGamble != null)
			{
				m_TxtBoxGamble.localPosition = new Vector3(0f, 2f, -10f);
			}
		}
			break;
		case LanguageType.Ko_KR:
		{
			language = FONTLANGUAGE.KOREAN;
			
			if(m_TxtBoxShop != null)
			{
				m_TxtBoxShop.localPosition = new Vector3(0f, 0f, -10f);
				m_TxtBoxShop.localScale = Vector3.one;
			}
			
			if(m_TxtBoxGamble != null)
			{
				m_TxtBoxGamble.localPosition = new Vector3(0f, 0f, -10f);
			}
		}
			break;
		case LanguageType.Ja_JP:
		{
			language = FONTLANGUAGE.JAPANESE;
			
			if(m_TxtBoxShop != null)
			{
				m_TxtBoxShop.localPosition = new Vector3(0f, 0f, -10f);
				m_TxtBoxShop.localScale = new Vector3(0.85f, 0.85f, 0.85f);
			}
			
			if(m_TxtBoxGamble != null)
			{
				m_TxtBoxGamble.localPosition = new Vector3(0f, 0f, -10f);
			}
		}
			break;
		}
		
		if(m_TxtShopBtn != null)
		{
			m_TxtShopBtn.m_FontLanguage = language;
		}
	}

	/// <summary>
	/// The event ID is cast to EffectEnd_ID, so 0 is the money effect and 1 is the crystal effect;
	/// each one clears only its own delta caption.
	/// </summary>
	public override void OnEffectEnd (int eventID)
	{
		EffectEnd_ID id = (EffectEnd_ID)eventID;

		switch(id)
		{
		case EffectEnd_ID.MoneyEffect:
		{
			m_TxtAddMoney.Text = string.Empty;
		}
			break;
		case EffectEnd_ID.CrystalEffect:
		{
			m_TxtAddCrystal.Text = string.Empty;
		}
			break;
		}
	}

	public override void OnEvent (int eventID, TouchEventType eventType)
	{
		// Touches are ignored while the owner is a CharUIListener waiting on a tutorial; an owner
		// of any other type skips this check.
		CharUIListener characterUIListener = m_Owner as CharUIListener;

		if(characterUIListener != null)
		{
			if(characterUIListener.m_WaitingTutorial)
				return;
		}

		if(eventType == TouchEventType.Down_And_Up)
		{
			Button_ID id = (Button_ID)eventID;

			switch(id)
			{
			case Button_ID.Shop:
			{
				// The shop opens only when UseGStarBuild is false; otherwise the press does
				// nothing, and no sound plays.
				if (GameConstants.UseGStarBuild == false)
				{
					UIController.Instance.PlaySFX("SFX_UI_BUTTON", 0);
					PopupUIManager.CreateShop(m_Owner, Shop_Tab_Type.RESOURCES, -1);
				}
			}
				break;
			case Button_ID.Gamble:
			{
				PopupUIManager.CreateCrystalPopup(m_Owner);
			}
				break;
			}
		}
	}
	
	/// <summary>
	/// StartCoroutine runs the animation up to its first yield, so the text already shows the
	/// starting value when the length check below reads it. The effect is stopped before it is
	/// started again, so repeated changes replay it from the beginning.
	/// </summary>
	public void SetCrystal(bool isPlay = true)
	{
		if(m_TxtCrystal.gameObject.active)
		{
			StartCoroutine(Co_SetNumber(m_TxtCrystal, m_CurrentCrystal, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal), 1));
		}
		
		m_CurrentCrystal = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal);
		if(m_TxtCrystal.Text.Length > m_MaxLangth)
		{
			float boxScaleRatio = (m_TxtCrystal.Text.Length - m_MaxLangth) * m_FixedBoxRatio;
			float txtMoneyBoxRatio = 1f - boxScaleRatio;
			m_TxtBoxCrystal.localScale = Vector3.one * txtMoneyBoxRatio;
		}

		if(m_EffectAddCrystal.gameObject.active)
		{
			m_EffectAddCrystal.StopEffect();
			m_EffectAddCrystal.StartEffect(0);
		}

		if(isPlay) UIController.Instance.PlaySFX("SFX_UI_CHANGE_CRYSTAL", 0);
	}
	
	public void SetMoney(bool isPlay = true)
	{
		if(m_TxtMoney.gameObject.active)
		{
			StartCoroutine(Co_SetNumber(m_TxtMoney, m_CurrentMoney, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin), 1));
		}
		
		m_CurrentMoney = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin);
		if(m_TxtMoney.Text.Length > m_MaxLangth)
		{
			float boxScaleRatio = (m_TxtMoney.Text.Length - m_MaxLangth) * m_FixedBoxRatio;
			float txtMoneyBoxRatio = 1f - boxScaleRatio;
			m_TxtBoxMoney.localScale = Vector3.one * txtMoneyBoxRatio;
		}

		if(m_EffectAddMoney.gameObject.active)
		{
			m_EffectAddMoney.StopEffect();
			m_EffectAddMoney.StartEffect(0);
		}

		if(isPlay) UIController.Instance.PlaySFX("SFX_UI_CHANGE_MONEY", 0);
	}

	/// <summary>
	/// Adds the money.
	/// </summary>
	/// <param name="addReason">Add reason.</param>
	/// <param name="addValue">Add value.</param>
	/// <param name="isPlay">Is play.</param>
	public void AddMoney(GameItemAddReason addReason, int addValue, bool isPlay = true)
	{
		// The stored value is changed before SetMoney runs, so the count it reads already includes
		// the addition.
		GameItem gameItem = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
		gameItem.AddValue(addReason, addValue);

		if(m_TxtAddMoney.gameObject.active)
		{
			m_TxtAddMoney.Text = string.Format("+{0}", addValue.ToString());
		}

		SetMoney(isPlay);
	}

	public void AddCrystal(GameItemAddReason addReason, int addValue, bool isPlay = true)
	{
		GameItem gameItem = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);
		gameItem.AddValue(addReason, addValue);
		
		if(m_TxtAddCrystal.gameObject.active)
		{
			m_TxtAddCrystal.Text = string.Format("+{0}", addValue.ToString());
		}
		
		SetCrystal(isPlay);
	}
	
	public bool SubMoney(GameItemSubtractReason subReason, int subValue, bool isPlay = true)
	{
		// A balance equal to subValue is allowed and leaves zero. When the method returns false,
		// nothing is changed and no caption is written.
		if(UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin) < subValue)
		{
			return false;
		}

		GameItem gameItem = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
		gameItem.SubValue(subReason, subValue);
		m_TxtAddMoney.Text = string.Format("-{0}", subValue.ToString());
		SetMoney(isPlay);

		return true;
	}
	
	public bool SubCrystal(GameItemSubtractReason subReason, int subValue, bool isPlay = true)
	{
		if(UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal) < subValue)
		{
			return false;
		}

		GameItem gameItem = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);
		gameItem.SubValue(subReason, subValue);
		m_TxtAddCrystal.Text = string.Format("-{0}", subValue.ToString());
		SetCrystal(isPlay);

		return true;
	}

	/// <summary>
	/// Each fixed step adds (end - start) * FixedTimeStep / duration to the shown value, and the
	/// time summed from Time.fixedDeltaTime stops the loop; the exact end value is written last.
	/// Example: going from 100 to 200 over 1 second with a step of 0.02 adds 2 per frame for about
	/// 50 frames.
	/// </summary>
	private IEnumerator Co_SetNumber(LCTextC text, int start, int end, float duration)
	{	
		// A zero end or zero duration writes "0" at once, with no animation.
		if(duration == 0 || end == 0)
		{
			text.Text = "0";
			yield return null;
		}
		else
		{
			double startNum = (double)start;
			double endNum = (double)end;
			double addNum = (endNum - startNum) * GameConstants.FixedTimeStep / (double)duration;
			float time = 0;
			
			while(time < duration)
			{
				time += Time.fixedDeltaTime;
				// This format rounds the double to a whole number with group separators and still
				// shows "0" for zero.
				text.Text = string.Format("{0:###,###,###,##0}", startNum);
				startNum += addNum;
				yield return new WaitForFixedUpdate();
			}
			
			text.Text = string.Format("{0:###,###,###,##0}", endNum);
		}

		yield return null;
	}
}
