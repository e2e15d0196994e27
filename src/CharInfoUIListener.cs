/*
 * Fills a detail panel for one player character: stats, name, level, a 3D model with skill
 * animations, skill button icons and the level-up cost. SetLanguage loads the stat captions and
 * m_LevelText, and the level label built by SetInfomation uses m_LevelText as its prefix, so
 * SetLanguage has to run first or the prefix is empty. SetInfomation looks up the profile and unit
 * data, computes stats at the owned growth level, and counts each value up from zero with a
 * coroutine. It also replaces the model and shows the level-up button or moves it far off screen.
 * ClearInfo blanks the panel and destroys the model, and touches play skill clips or open the
 * upgrade popup for the owner listener.
 */
using UnityEngine;
using System.Collections;

public class CharInfoUIListener : LCEventListenerC 
{
	public LCEffectorC m_Detail;
	public LCTextC m_TxtMoneyCost;
	public LCTextC m_TxtCrystalCost;

	private GameObject m_PCModel;
	public CharUIListener m_OwnerListener;
	public GameObject m_PCModelParent;

	private enum Button_ID
	{
		Skill1,
		Skill2,
		LevelUp,
	}

	private enum Text_ID 
	{
		Txt_ATT,
		Txt_CRI,
		Txt_MV,
		Txt_DEF,
		Txt_HP,
		Count
	}
	/// <summary>
	/// m_Text holds the stat captions indexed by Text_ID; m_TextPCInfo holds the values, name and
	/// level indexed by InfoText_ID.
	/// </summary>
	public LCTextC[] m_Text = new LCTextC[(int)Text_ID.Count];
	public LCTextC[] m_TextPCInfo = new LCTextC[(int)InfoText_ID.Count];

	private string m_LevelText;

	public LCButtonC m_BtnSkill1;
	public LCButtonC m_BtnSkill2;
	public LCButtonC m_BtnLevelUp;

	public void OnEnable()
	{
		// The detail effect restarts on re-enable only if the owner is initialized and a character
		// is shown; SetInfomation enables the collider and ClearInfo disables it.
		if(m_OwnerListener.m_IsInit && m_Detail.collider.enabled)
			m_Detail.StartEffectAll();
	}

	public override void OnEvent (int eventID, TouchEventType eventType)
	{
		if(eventType == TouchEventType.Down_And_Up)
		{
			Button_ID id = (Button_ID)eventID;
			switch(id)
			{
			case Button_ID.Skill1:
				{
					AnimationPlay(AnimationID.Skill1);
				}
				break;
			case Button_ID.Skill2:
				{
					AnimationPlay(AnimationID.Skill2);
				}
				break;
			case Button_ID.LevelUp:
				{
					PopupUIManager.CreateUpgradePopup(m_OwnerListener);
				}
				break;
			}
		}
	}

	/// <summary>
	/// The clip is looked up by the enum member's name. A looping clip is switched to Default wrap
	/// so that it ends and the queued Idle clip can start, and it stays switched afterwards.
	/// </summary>
	public void AnimationPlay(AnimationID eID)
	{
		if(m_PCModel != null)
		{
			if(m_PCModel.animation[eID.ToString()].wrapMode == WrapMode.Loop)
				m_PCModel.animation[eID.ToString()].wrapMode = WrapMode.Default;

			m_PCModel.animation.Play(eID.ToString());
			m_PCModel.animation.PlayQueued("Idle");
		}
	}


	public void Replay()
	{
		if(m_PCModel != null)
			m_PCModel.animation.Play("Idle");
	}

	public void SetLanguage()
	{
		FONTLANGUAGE language = FONTLANGUAGE.MAX;
		
		switch(UserStatus.Language)
		{
		case LanguageType.En_US:
		{
			language = FONTLANGUAGE.ENGLISH;
		}
			break;
		case LanguageType.Ko_KR:
		{
			language = FONTLANGUAGE.KOREAN;
		}
			break;
		case LanguageType.Ja_JP:
		{
			language = FONTLANGUAGE.JAPANESE;
		}
			break;
		}
		m_TextPCInfo[(int)InfoText_ID.Txt_LV].m_FontLanguage = language;
		m_Text[(int)Text_ID.Txt_ATT].m_FontLanguage = language;
		m_Text[(int)Text_ID.Txt_DEF].m_FontLanguage = language;
		m_Text[(int)Text_ID.Txt_CRI].m_FontLanguage = language;
		m_Text[(int)Text_ID.Txt_HP].m_FontLanguage = language;
		m_Text[(int)Text_ID.Txt_MV].m_FontLanguage = language;
		m_TextPCInfo[(int)InfoText_ID.Txt_Name].m_FontLanguage = language;
		
		
		m_Text[(int)Text_ID.Txt_ATT].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_STR);
		m_Text[(int)Text_ID.Txt_DEF].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_DR);
		m_Text[(int)Text_ID.Txt_CRI].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_CRI);
		m_Text[(int)Text_ID.Txt_MV].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_MV);
		m_Text[(int)Text_ID.Txt_HP].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_HT);
		m_LevelText = TextDB.FindText(KeyChain.TEXT_Attribute_Short_Lv);
		m_TextPCInfo[(int)InfoText_ID.Txt_LV].Text = m_LevelText;
	}

	public void SetInfomation(int pcID)
	{
		// A negative ID leaves the panel exactly as it was.
		if(pcID < 0)
			return;
		
		Profile_PC profile = ProfileDB.FindPCProfile(pcID);

		Data_ReservableUnit data = DataDB.FindObjectData(pcID) as Data_ReservableUnit;
		// The growth item count is the character's level; 0 or less is shown as level 1.
		int currentLevel = UserStatus.GetGameItemCount(profile.GrowthLinkedItemID);
		currentLevel = (currentLevel > 0) ? currentLevel : 1;

		int str = Mathf.FloorToInt(Formula.CalcStat(data, currentLevel, ObjectStat.Strength));
		// The rate is turned into a percent and truncated to one decimal, for example 0.1234 gives
		// 12.34, then floor(123.4) / 10 = 12.3.
		float cri = Mathf.Floor(Formula.CalcCriticalRate(data, currentLevel, 1f, 0) * 100 * 10) / 10.0f;
		float def = Mathf.Floor(Formula.CalcDefenseRate(data, currentLevel, 1f) * 100 * 10) / 10.0f;
		// Move speed is divided by FixedTimeStep, for example 0.1 with a step of 0.02 gives 5.
		int spd = Mathf.FloorToInt(Formula.CalcMoveSpeed(data, currentLevel, 1f) / GameConstants.FixedTimeStep);
		int hp = Mathf.FloorToInt(Formula.CalcHealth(data, currentLevel, 1f));

		// Each value counts up from 0 over one second; critical rate and defense are shown as
		// percents.
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)InfoText_ID.Txt_Att], 0f, str, 1f, false));
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)InfoText_ID.Txt_CRI], 0f, cri, 1f, true));
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)InfoText_ID.Txt_DEF], 0f, def, 1f, true));
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)InfoText_ID.Txt_HP], 0f, hp, 1f, false));
		StartCoroutine(Co_SetNumber(m_TextPCInfo[(int)InfoText_ID.Txt_MV], 0f, spd, 1f, false));
		m_TextPCInfo[(int)InfoText_ID.Txt_Name].Text = TextDB.FindText(profile.ShortName);
		m_TextPCInfo[(int)InfoText_ID.Txt_LV].Text = string.Format("{0}. {1}", m_LevelText, currentLevel);

		if(m_PCModel != null)
		{
			// The previous model is destroyed first so that the parent holds only the new one.
			DestroyObject(m_PCModel.gameObject);
		}

		// The prefab name is the unit's MainModel plus "_CLASSIC". The model is placed at the
		// parent's origin, plays Skill0 and then Idle.
		m_PCModel = ResourceManager.CreateObjectByPrefabName(data.MainModel + "_CLASSIC");
		m_PCModel.transform.parent = m_PCModelParent.transform;
		m_PCModel.transform.localPosition = Vector3.zero;
		AnimationPlay(AnimationID.Skill0);
		Texture mTexture = null;
		// Skill 2 stays hidden unless a perk whose key is at or below the level enables a second
		// skill; each matching perk loads the same icon path again.
		m_BtnSkill2.m_MeshRenderer.enabled = false;
		
		foreach(System.Collections.Generic.KeyValuePair<int, Data_Perk> _Perk_Group in data.Perks)
		{
			Data_Perk _Perk_Data = _Perk_Group.Value;
			
			if(currentLevel >= _Perk_Group.Key && _Perk_Data.EnableSecondSkill)
			{
				m_BtnSkill2.m_MeshRenderer.enabled = true;
				
				mTexture  = Resources.Load(string.Format("Textures/BattleUI/Skill/skill_02_{0}", data.FacialSet), typeof(Texture2D)) as Texture2D;
				if(mTexture != null)
				{
					m_BtnSkill2.m_MeshRenderer.material.mainTexture = mTexture;
				}
			}
		}
		
		// If the icon is not found, the button keeps its current texture.
		mTexture  = Resources.Load(string.Format("Textures/BattleUI/Skill/skill_01_{0}", data.FacialSet), typeof(Texture2D)) as Texture2D;
		if(mTexture != null)
		{
			m_BtnSkill1.m_MeshRenderer.material.mainTexture = mTexture;
		}

		m_BtnSkill1.m_MeshRenderer.enabled = true;
		m_Detail.collider.enabled = true;
		m_Detail.renderer.enabled = true;
		m_Detail.StartEffectAll();

		// 레벨업
		if(currentLevel < GameConstants.GrowthLevelMax_PC_Release && UserStatus.GetGameItemCount(profile.GrowthLinkedItemID) > 0)
		{
			// This branch runs only below the release level cap and when the raw growth count is
			// above zero. It looks up the price for the current level and moves the button into
			// view.
			Profile_GameItem item1 = ProfileDB.FindGameItemProfile(profile.GrowthLinkedItemID);
			Data_GameItemPrice priceData = DataDB.FindeGameItemPrice(item1.Pricing_ID, currentLevel);

			m_TxtMoneyCost.Text = priceData.Currency_Coin.ToString();
			m_TxtCrystalCost.Text = priceData.Currency_Crystal.ToString();
			m_BtnLevelUp.m_Transform.localPosition = new Vector3(110, -110, -1);
		}
		else
		{
			m_TxtMoneyCost.Text = string.Empty;
			m_TxtCrystalCost.Text = string.Empty;
			// A y of -10000 hides the level-up button off screen; ClearInfo uses the same
			// position.
			m_BtnLevelUp.m_Transform.localPosition = new Vector3(110, -10000f, -1);
		}

	}

	public void ClearInfo()
	{
		m_TextPCInfo[(int)InfoText_ID.Txt_Name].Text = string.Empty;
		m_TextPCInfo[(int)InfoText_ID.Txt_Att].Text = string.Empty;
		m_TextPCInfo[(int)InfoText_ID.Txt_CRI].Text = string.Empty;
		m_TextPCInfo[(int)InfoText_ID.Txt_DEF].Text = string.Empty;
		m_TextPCInfo[(int)InfoText_ID.Txt_HP].Text = string.Empty;
		m_TextPCInfo[(int)InfoText_ID.Txt_MV].Text = string.Empty;
		m_TextPCInfo[(int)InfoText_ID.Txt_LV].Text = string.Empty;
		m_BtnSkill1.m_MeshRenderer.enabled = false;
		m_BtnSkill2.m_MeshRenderer.enabled = false;
		m_Detail.renderer.enabled = false;
		m_Detail.collider.enabled = false;
		m_TxtMoneyCost.Text = string.Empty;
		m_TxtCrystalCost.Text = string.Empty;
		m_BtnLevelUp.m_Transform.localPosition = new Vector3(110, -10000f, -1);

		if(m_PCModel != null)
		{
			DestroyObject(m_PCModel.gameObject);
		}
	}

	private IEnumerator Co_SetNumber(LCTextC text, float start, float end, float duration, bool isPercent)
	{
		// A zero end or zero duration shows "0" or "0%" at once, with no animation.
		if(duration == 0f || end == 0f)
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
		}
		else
		{
			float startNum = start;
			float endNum = end;
			float addNum = (endNum - startNum) * GameConstants.FixedTimeStep / duration;
			float time = 0;
			
			while(time < duration)
			{
				time += Time.fixedDeltaTime;
				if(isPercent == false)
				{
					// The "#" format rounds to a whole number and prints an empty string when the
					// value rounds to 0, so the first frame counting from 0 shows nothing; "0.0"
					// keeps one decimal, such as "12.3%".
					text.Text = string.Format("{0:#}", startNum);
				}
				else
				{
					text.Text = string.Format("{0:0.0}%", startNum);
				}

				startNum += addNum;
				yield return new WaitForFixedUpdate();
			}
			
			if(isPercent == false)
			{
				text.Text = string.Format("{0:#}", endNum);
			}
			else
			{
				text.Text = string.Format("{0:0.0}%", endNum);
			}
		}

		yield return null;
	}
}
