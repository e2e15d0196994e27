/*
 * Shows a purchase popup for one player character. SetInfomation looks up the character's profile,
 * unit data and price, animates its level-1 stats into labels, spawns its classic model under
 * m_PCModelParent and shows either the coin or the crystal cost. Init must run first, because it
 * stores the owning CharUIListener that BuyPC and Exit use, turns off the owner's input and
 * activates the popup; SetLanguage picks fonts and line layout by language. Button presses arrive
 * through OnEvent, and buying hands m_Profile to the owner before closing through Exit, which
 * restores the model scale, calls the owner's InitListener and calls PopupUIManager.ListPop.
 */
using UnityEngine;
using System.Collections;

public class BuyPCUIListener : LCEventListenerC, IPopup
{
    #region Text
    /// <summary>
    /// Indexes into m_Text for the attribute caption labels; Count sizes the array, so a new label
    /// needs an entry placed before Count.
    /// </summary>
    enum Text_ID
    {
        Txt_ATT,
        Txt_CRI,
        Txt_MV,
        Txt_DEF,
        Txt_HP,
        Count
    }
    public LCTextC[] m_Text = new LCTextC[(int)Text_ID.Count];
	#endregion

	#region PC Info Text
	/// <summary>
	/// Indexes into m_TextPCInfo for the name and stat value labels; Count sizes the array.
	/// </summary>
	enum PC_INFOTEXT_ID
	{
		Name,
		STR,
		DEX,
		SPD,
		DEF,
		HP,
		Count
	}
	public LCTextC[] m_TextPCInfo = new LCTextC[(int)PC_INFOTEXT_ID.Count];
	#endregion

	#region 
	/// <summary>
	/// Values are compared with the eventID given to OnEvent, so by enum order BuyPC is 0, Exit 1
	/// and Detail 2.
	/// </summary>
	enum Button_ID
	{
		BuyPC,
		Exit,
		Detail
	}
	public CharUIListener	m_Owner;
	#endregion

	//UI
	public GameObject m_PCModelParent;
	public LCTextC m_TxtAvailDesc;
	public LCTextC m_TxtMoneyCost;
	public MeshRenderer m_CostMoney;
	public MeshRenderer m_CostCrystal;
	public LCTextLineC m_TextDescription;
	public LCButtonC m_BtnBuyPC;
	public LCButtonC m_BtnExit;
	public LCButtonC m_BtnDetail;

	//Values
	GameObject m_PCModel;
	Profile_PC m_Profile;
	
	/// <summary>
	/// Only a completed press-and-release acts; the button sound plays for every Down_And_Up event,
	/// even an ID that matches no case.
	/// </summary>
	public override void OnEvent(int eventID, TouchEventType eventType)
	{
		if(eventType == TouchEventType.Down_And_Up)
		{
			switch((Button_ID)eventID)
			{
			case Button_ID.BuyPC:
				// Undoes the 1.25 enlargement set by SetInfomation before the purchase closes the
				// popup.
				m_PCModelParent.transform.localScale = Vector3.one;
				BuyPC();
				break;
			case Button_ID.Exit:
				Exit();
				break;
			case Button_ID.Detail:
				// Opens the detail popup for the character last shown by SetInfomation, so
				// m_Profile must already be set.
				PopupUIManager.CreatePCDetail(this).SetInfomation(m_Profile.ID);
				break;
			}
			UIController.Instance.PlaySFX("SFX_UI_BUTTON");
		}
	}

	public void Exit()
	{
		m_PCModelParent.transform.localScale = Vector3.one;
		string lastView = m_Owner.InitListener();
		this.gameObject.SetActiveRecursively(false);
		PopupUIManager.ListPop();
	}

	/// <summary>
	/// Must precede SetInfomation and any button event, since BuyPC and Exit use m_Owner; the
	/// owner's input is switched off here and this class never switches it back on.
	/// </summary>
	public void Init(CharUIListener owner)
	{
		SetLanguage();
		m_Owner = owner;
		m_Owner.m_InputEnable = false;
		gameObject.SetActiveRecursively(true);
	}

	public void SetLanguage()
	{
		// A language not listed keeps MAX as the font language and leaves the description's line
		// spacing and width as they were.
		FONTLANGUAGE fontLang = FONTLANGUAGE.MAX;
		switch(UserStatus.Language)
		{
		case LanguageType.En_US:
			m_TextDescription.m_LineSpace = 1;
			m_TextDescription.m_LineWidth = 28;
			fontLang = FONTLANGUAGE.ENGLISH;
			break;
		case LanguageType.Ko_KR:
			m_TextDescription.m_LineSpace = 1.2f;
			m_TextDescription.m_LineWidth = 17;
			fontLang = FONTLANGUAGE.KOREAN;
			break;
		case LanguageType.Ja_JP:
			fontLang = FONTLANGUAGE.JAPANESE;
			m_TextDescription.m_LineSpace = 0.9f;
			m_TextDescription.m_LineWidth = 13;
			break;
		}
		
		// Indices 0 to 4 cover every Text_ID caption, so m_Text needs all five labels assigned.
		m_Text[0].m_FontLanguage = fontLang;
		m_Text[3].m_FontLanguage = fontLang;
		m_Text[1].m_FontLanguage = fontLang;
		m_Text[4].m_FontLanguage = fontLang;
		m_Text[2].m_FontLanguage = fontLang;

		// Of the info labels only the name gets the language font; the stat labels receive
		// formatted numbers.
		m_TextPCInfo[0].m_FontLanguage = fontLang;
		m_TextDescription.m_FontLanguage = fontLang;
		m_TxtAvailDesc.m_FontLanguage = fontLang;
		m_Text[(int)Text_ID.Txt_ATT].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_STR);
		m_Text[(int)Text_ID.Txt_DEF].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_DR);
		m_Text[(int)Text_ID.Txt_CRI].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_CRI);
		m_Text[(int)Text_ID.Txt_MV].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_MV);
		m_Text[(int)Text_ID.Txt_HP].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_HT);
	}


	/// <summary>
	/// Calling it again for another character destroys the previous model before the new one is
	/// spawned.
	/// </summary>
	public void SetInfomation( int pcID)
	{
		Profile_PC PCProfile = ProfileDB.FindPCProfile(pcID);
		m_Profile = PCProfile;
		Data_Unit UnitData = DataDB.FindObjectData(pcID) as Data_Unit;

		// The price is found through the character's growth-linked item: its Pricing_ID, with 0 as
		// the second argument, selects the price record.
		Profile_GameItem itemProfile = ProfileDB.FindGameItemProfile(PCProfile.GrowthLinkedItemID);
		int component = itemProfile.Pricing_ID;
		Data_GameItemPrice GameItemPriceData = DataDB.FindeGameItemPrice(component, 0);

		// Stats are shown at level 1; critical and defense rates are scaled by 100 to show as
		// percentages, and move speed is divided by GameConstants.FixedTimeStep.
		int lv = 1;

		float atk = Formula.CalcStat(UnitData, lv, ObjectStat.Strength);
		float cri = Formula.CalcCriticalRate(UnitData, lv, 1, 0) * 100.0f;
		float def = Formula.CalcDefenseRate(UnitData, lv, 1) * 100.0f;
		float mv = Formula.CalcMoveSpeed(UnitData, lv, 1) / GameConstants.FixedTimeStep;
		float hp = Formula.CalcHealth(UnitData, lv, 1);
		// Each value counts up from 0 over one second; the DEX label carries the critical rate,
		// and it and DEF are shown with a percent sign.
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)PC_INFOTEXT_ID.STR], 0, atk, 1, false));
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)PC_INFOTEXT_ID.DEX], 0, cri, 1, true));
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)PC_INFOTEXT_ID.DEF], 0, def, 1 , true));
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)PC_INFOTEXT_ID.HP], 0, hp, 1, false));
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)PC_INFOTEXT_ID.SPD], 0, mv, 1, false));

		m_TextPCInfo[(int)PC_INFOTEXT_ID.Name].Text = TextDB.FindText(PCProfile.ShortName);
		m_TextDescription.Text = TextDB.FindText(PCProfile.Description);
	
		if(m_PCModel != null) DestroyObject(m_PCModel.gameObject); 
		// The prefab name is the unit's main model plus the _CLASSIC suffix; the model is centred
		// under m_PCModelParent, which is enlarged to 1.25 until Exit or BuyPC resets it.
		m_PCModel = ResourceManager.CreateObjectByPrefabName(UnitData.MainModel + "_CLASSIC");
		m_PCModel.transform.parent = m_PCModelParent.transform;
		m_PCModelParent.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
		m_PCModel.transform.localPosition = Vector3.zero;
        // Skill0 plays once, then Idle is queued to follow it.
        m_PCModel.animation.Play("Skill0");
        m_PCModel.animation.PlayQueued("Idle");

		//비용 표시.
		if(GameItemPriceData.Currency_Coin>0)
		{
			// A positive coin price is shown; otherwise the crystal price is shown even if it is
			// 0, and only the matching currency icon is enabled.
			m_TxtMoneyCost.Text = GameItemPriceData.Currency_Coin.ToString();
			m_TxtMoneyCost.FontColor = FONTCOLOR.BLACK;
			m_CostCrystal.enabled = false;
			m_CostMoney.enabled = true;
		}
		else
		{
			m_TxtMoneyCost.Text = GameItemPriceData.Currency_Crystal.ToString();
			m_TxtMoneyCost.FontColor = FONTCOLOR.BLACK;
			m_CostMoney.enabled = false;
			m_CostCrystal.enabled = true;
		}
	}

	/// <summary>
	/// Resets only the labels to a placeholder name and empty stats; the model, cost display and
	/// m_Profile keep their values.
	/// </summary>
	public void ClearInfo()
	{
		m_TextPCInfo[(int)PC_INFOTEXT_ID.Name].Text = "NONAME";
		m_TextPCInfo[(int)PC_INFOTEXT_ID.STR].Text = string.Empty;
		m_TextPCInfo[(int)PC_INFOTEXT_ID.DEX].Text = string.Empty;
		m_TextPCInfo[(int)PC_INFOTEXT_ID.DEF].Text = string.Empty;
		m_TextPCInfo[(int)PC_INFOTEXT_ID.HP].Text = string.Empty;
		m_TextPCInfo[(int)PC_INFOTEXT_ID.SPD].Text = string.Empty;
		m_TextDescription.Text = string.Empty;
	}

	/// <summary>
	/// The owner receives the profile before Exit runs, so the purchase is handled before the
	/// owner's InitListener is called.
	/// </summary>
	public void BuyPC()
	{
		m_Owner.BuyPC(m_Profile);
		Exit();
	}

	/// <summary>
	/// Raises the label from start toward end once per fixed update for about duration seconds,
	/// then writes end exactly. Example: end 50, duration 1, FixedTimeStep 0.02 gives addNum 1, so
	/// with a 0.02 fixedDeltaTime about fifty frames show 0, 1, 2 and so on before the final 50.
	/// </summary>
	IEnumerator Co_SetNumber(LCTextC text, float start, float end, float duration, bool isPercent)
	{
		// A zero end or zero duration writes 0 or 0% at once, which also keeps duration out of the
		// division below.
		if(duration == 0 || end == 0)
		{
			if(isPercent == false)
			{
				text.Text = "0";
			}
			else
			{
				text.Text = "0%";
			}
			yield return null;
			yield return null;
			yield break;
		}

		float startNum = start;
		float endNum = end;
		
		float addNum = (endNum - startNum)*GameConstants.FixedTimeStep/duration;
		
		float time = 0;

		while(duration > time)
		{
			time += Time.fixedDeltaTime;

			if(isPercent == false)
			{
				// The "#" format rounds to a whole number and writes an empty string for a value
				// that rounds to 0, so the first frame starting at 0 shows nothing.
				text.Text = string.Format("{0:#}",startNum);
			}
			else
			{
				// Percent values keep one decimal, e.g. 12.34 is shown as 12.3%.
				text.Text = string.Format("{0:0.0}%",startNum);
			}

			startNum += addNum;

			yield return new WaitForFixedUpdate();
		}

		if(isPercent == false)
		{
			text.Text = string.Format("{0:#}",endNum);
		}
		else
		{
			text.Text = string.Format("{0:0.0}%",endNum);
		}

		yield return null;
	}
}
