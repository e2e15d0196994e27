/*
 * Drives the character level-up panel: it shows one character's stats, the gain from the next
 * level, the level-up price and the perk icons, and it plays a level-up effect. SetInformation is
 * the hub: it reads the level from the character's growth item, computes the stats and caches the
 * prices that LevelUp later checks. LevelUp spends the currency, adds one level, saves, calls
 * SetInformation again and starts Co_LevelUp. LevelUpEffectInit stops that coroutine and resets
 * every effect. It runs on init, on enable, on the skip button and when the coroutine ends.
 */
using System.Collections;
using UnityEngine;

public class CharUpUIListener : LCEventListenerC
{
    /// <summary>
    /// Text_ID indexes m_TxtAttribute only; the m_TxtPCInfos slots are addressed by literal numbers
    /// in SetInformation.
    /// </summary>
    private enum Text_ID { Txt_ATT, Txt_CRI, Txt_MV, Txt_DEF, Txt_HP, Count }
    private enum Button_ID { LevelUp, LevelUpEffectSkip }

    public CharUIListener m_Owner;

    /// <summary>
    /// Slots used by SetInformation: 0 name, 1 attack, 2 critical, 3 move, 4 defense, 5 health, 6
    /// level. m_TxtPCLevelUpInfo uses the same slot numbers for the next-level gain.
    /// </summary>
    public LCTextC[] m_TxtPCInfos = new LCTextC[7];
    public LCTextC[] m_TxtPCLevelUpInfo = new LCTextC[7];



    public LCTextC m_TxtMoneyCost;
    public LCTextC m_TxtCrystalCost;
    public LCTextC m_TxtWillBeUpdated;

    public LCTextC[] m_TxtAttribute = new LCTextC[5];
    public LCTextLineC m_TxtPerkTip;

    public LCButtonC m_BtnLevelup;
    public LCProgressBarC m_LevelProgress;
    /// <summary>
    /// One icon per perk; SetInformation maps a perk's level key to a slot as key / 5 - 1.
    /// </summary>
    public MeshRenderer[] m_ImgPerkIcon = new MeshRenderer[6];
    
    public GameObject m_LvUpEffectBG;
    public GameObject m_LvUpEffectParent;    
    public LCEffectorC m_EffectHands;
    public LCEffectorC m_EffectHandMid;
    public LCEffectorC m_EffectHighlight;
    public LCEffectorC m_EffectLevelup;

    /// <summary>
    /// Price of the next level, cached by SetInformation and checked and spent by LevelUp.
    /// </summary>
    int m_CoinPrice;
    int m_CrystalPrice;
    string m_LevelText;
    
    /// <summary>
    /// The values last shown, used as the start of the counting animation; reset to zero when a
    /// different character is selected.
    /// </summary>
    int m_PrevAtt;
	float m_PrevCri;
	float m_PrevDef;
    int m_PrevMov;
    int m_PrevHP;

    /// <summary>
    /// -1 means no character chosen yet; OnEnable then takes the owner's choice.
    /// </summary>
    public int m_PCID = -1;

    /// <summary>
    /// Resets the effects so the panel never opens mid-animation.
    /// </summary>
    public override string InitListener()
    {        
        LevelUpEffectInit();

        return "CharacterLevelup";
    }


    public void SetLanguage()
    {
        // Stays MAX for any language not listed, and the perk tip layout is then left as it was.
        FONTLANGUAGE fontLanguage = FONTLANGUAGE.MAX;
        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                m_TxtPerkTip.m_LineSpace = 1f;
                m_TxtPerkTip.m_LineWidth = 57;

                fontLanguage = FONTLANGUAGE.ENGLISH;
                break;
            case LanguageType.Ko_KR:
                m_TxtPerkTip.m_LineSpace = 1.2f;
                m_TxtPerkTip.m_LineWidth = 39;

                fontLanguage = FONTLANGUAGE.KOREAN;
                break;
            case LanguageType.Ja_JP:
                m_TxtPerkTip.m_LineSpace = 0.9f;
                m_TxtPerkTip.m_LineWidth = 30;

                fontLanguage = FONTLANGUAGE.JAPANESE;
                break;
        }

        m_TxtPCInfos[6].m_FontLanguage = fontLanguage;
        m_TxtAttribute[((int)Text_ID.Txt_ATT)].m_FontLanguage = fontLanguage;
        m_TxtAttribute[((int)Text_ID.Txt_DEF)].m_FontLanguage = fontLanguage;
        m_TxtAttribute[((int)Text_ID.Txt_CRI)].m_FontLanguage = fontLanguage;
        m_TxtAttribute[((int)Text_ID.Txt_HP)].m_FontLanguage = fontLanguage;
        m_TxtAttribute[((int)Text_ID.Txt_MV)].m_FontLanguage = fontLanguage;
        m_TxtPCInfos[0].m_FontLanguage = fontLanguage;
        m_TxtWillBeUpdated.m_FontLanguage = fontLanguage;
        m_TxtPerkTip.m_FontLanguage = fontLanguage;



        m_TxtWillBeUpdated.Text = TextDB.FindText(KeyChain.TEXT_UI_Will_Be_Updated);

        m_TxtAttribute[((int)Text_ID.Txt_ATT)].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_STR);
        m_TxtAttribute[((int)Text_ID.Txt_DEF)].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_DR);
        m_TxtAttribute[((int)Text_ID.Txt_CRI)].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_CRI);
        m_TxtAttribute[((int)Text_ID.Txt_MV)].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_MV);
        m_TxtAttribute[((int)Text_ID.Txt_HP)].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_HT);
        m_LevelText = TextDB.FindText(KeyChain.TEXT_Attribute_Short_Lv);

        // Shows the bare level label until SetInformation appends the number.
        m_TxtPCInfos[6].Text = m_LevelText;

        m_TxtPerkTip.Text = string.Empty;
    }

    void OnEnable()
    {        
        // Inherits the owner's selection, falling back to PC_Farmer, so SetInformation always has
        // an ID to work with.
        if (m_PCID == -1)
        {
            if (m_Owner.m_PCID == -1)
            {
                m_Owner.m_PCID = KeyChain.PC_Farmer;
            }
            m_PCID = m_Owner.m_PCID;
        }        

        LevelUpEffectInit();
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        // Only a full press and release counts; other touch phases are ignored.
        if (eventType == TouchEventType.Down_And_Up)
        {
            switch ((Button_ID)eventID)
            {
                case Button_ID.LevelUp:
                    UIController.Instance.PlaySFX("SFX_UI_BUTTON");
                    LevelUp();
                    break;
                case Button_ID.LevelUpEffectSkip:
                    LevelUpEffectInit();
                    break;
            }
        }
    }

    /// <summary>
    /// Relies on m_CoinPrice and m_CrystalPrice set by the last SetInformation for this character,
    /// so SetInformation must run first.
    /// </summary>
    public void LevelUp()
    {                
        Profile_PC pcProfile = ProfileDB.FindPCProfile(m_PCID);
        GameItem levelupPCLevelItem = UserStatus.GetGameItem(pcProfile.GrowthLinkedItemID);

        GameItem coin = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
        GameItem crystal = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);

        // Both currencies must cover their price; if either falls short, nothing is spent.
        if (coin.Remain >= m_CoinPrice && crystal.Remain >= m_CrystalPrice)
        {
            m_Owner.m_CashInfo.SubMoney(GameItemSubtractReason.Consume, m_CoinPrice);
            m_Owner.m_CashInfo.SubCrystal(GameItemSubtractReason.Consume, m_CrystalPrice);
            
            // The character's level is the count of its growth item, so adding one to it is the
            // level-up.
            levelupPCLevelItem.AddValue(GameItemAddReason.Obtain, 1);
            GA.API.Design.NewEvent("Item:CharacterLevel:" + KeyChain.IntKeyToStringKey(levelupPCLevelItem.ID) + ":" + levelupPCLevelItem.Remain.ToString());

            KeyValueManager.Save();
            MissionManager.CheckMissionComplete(MissionCheckSituation.OnUpgrade); // 캐릭터레벨업

            // Refreshes the panel from the new level; because the m_Prev values still hold the old
            // stats, the numbers count up from the old to the new.
            SetInformation(m_PCID);
            m_LvUpEffectParent.SetActiveRecursively(true);
            // Started by name so that StopCoroutine("Co_LevelUp") in LevelUpEffectInit can stop
            // it; Unity's string-based stop only stops coroutines started by name.
            StartCoroutine("Co_LevelUp");
        }
        else
        {
            PopupUIManager.CreateNotEnoughUIPopup(m_Owner);
        }
    }
    /// <summary>
    /// Safe to call at any point of the animation: it stops the coroutine, hides the effects and
    /// moves each one back to the start value of its first effect type.
    /// </summary>
    public void LevelUpEffectInit()
    {
        StopCoroutine("Co_LevelUp");
        m_LvUpEffectBG.active = false;
        
        m_EffectHands.gameObject.SetActiveRecursively(false);
        m_EffectHands.StopEffect();
        m_EffectHands.m_Transfom.localPosition = m_EffectHands.m_EffectTypes[0].m_StartValue;
        
        m_EffectHandMid.renderer.enabled = false;
        m_EffectHandMid.StopEffect();
        m_EffectHandMid.m_Transfom.localPosition = m_EffectHandMid.m_EffectTypes[0].m_StartValue;

        m_EffectHighlight.renderer.enabled = false;
        m_EffectHighlight.StopEffect();

        m_EffectLevelup.renderer.enabled = false;
        m_EffectLevelup.StopEffect();
        m_EffectLevelup.m_Transfom.localPosition = m_EffectLevelup.m_EffectTypes[0].m_StartValue;
        m_EffectLevelup.m_Transfom.localScale = m_EffectLevelup.m_EffectTypes[0].m_StartValue;

        m_LvUpEffectParent.SetActiveRecursively(false);
    }

    /// <summary>
    /// Runs about 1.9 seconds in all: every effect starts together, the hands switch to their
    /// second effect after 1.7 s, and everything is reset 0.2 s later.
    /// </summary>
    IEnumerator Co_LevelUp()
    {
        UIController.Instance.PlaySFX("SFX_UI_LEVELUP");
        
        m_LvUpEffectBG.active = true;

        m_EffectHands.gameObject.SetActiveRecursively(true);

        m_EffectHandMid.renderer.enabled = true;
        m_EffectHighlight.renderer.enabled = true;
        m_EffectLevelup.renderer.enabled = true;

        m_EffectHands.StartEffect(0);
        m_EffectHandMid.StartEffect(0);
        m_EffectHighlight.StartEffect(0);
        m_EffectLevelup.StartEffectAll();

        yield return new WaitForSeconds(1.7f);

        m_EffectHands.StartEffect(1);        

        yield return new WaitForSeconds(0.2f);

        LevelUpEffectInit();
    }

    public void Init()
    {
        // Clears all 7 slots of both arrays.
        for (int i = 0; i < 7; i++)
        {
            m_TxtPCInfos[i].Text = (string.Empty);
            m_TxtPCLevelUpInfo[i].Text = (string.Empty);
        }
    }

    public void SetInformation(int pcID)
    {
        // When the character changes, the previous values go to zero, so the numbers count up from
        // 0 instead of from the other character's stats.
        if (m_PCID != pcID)
        {
            m_PCID = pcID;
            m_Owner.m_PCID = pcID;

            m_PrevAtt = 0;
            m_PrevCri = 0;
            m_PrevDef = 0;
            m_PrevHP = 0;
            m_PrevMov = 0;
        }

        Profile_PC pcProfile = ProfileDB.FindPCProfile(pcID);
        
        // An unknown ID leaves the panel as it was.
        if (pcProfile == null) return;

        Data_ReservableUnit pcData = DataDB.FindObjectData(pcID) as Data_ReservableUnit;
        int level = UserStatus.GetGameItemCount(pcProfile.GrowthLinkedItemID);

        // A level below 1 means the character is not owned, so selection goes to the first team
        // member instead.
        if (level < 1)
        {
            m_Owner.SelectCharCell(m_Owner.GetFirstTeamMember());
            return;
        }

        // 캐릭터 가챠의 확률적 밸런스를 맞추기 위해 Floor 연산을 적용함
        int attVal = Mathf.FloorToInt(Formula.CalcStat(pcData, level, ObjectStat.Strength));
        // Keeps one decimal of the percentage by truncating: a rate of 0.12345 gives 123.45,
        // floored to 123, shown as 12.3.
        float criVal = Mathf.Floor(Formula.CalcCriticalRate(pcData, level) * 100 * 10) / 10;
        float defVal = Mathf.Floor(Formula.CalcDefenseRate(pcData, level) * 100 * 10) / 10;
        // Movement speed is shown divided by the fixed time step.
        int movVal = Mathf.FloorToInt(Formula.CalcMoveSpeed(pcData, level) / GameConstants.FixedTimeStep);
        int hpVal = Mathf.FloorToInt(Formula.CalcHealth(pcData, level));

        int attNextVal = Mathf.FloorToInt(Formula.CalcStat(pcData, level + 1, ObjectStat.Strength));
        float criNextVal = Mathf.Floor(Formula.CalcCriticalRate(pcData, level + 1) * 100 * 10) / 10;
        float defNextVal = Mathf.Floor(Formula.CalcDefenseRate(pcData, level + 1) * 100 * 10) / 10;
        int movNextVal = Mathf.FloorToInt(Formula.CalcMoveSpeed(pcData, level + 1) / GameConstants.FixedTimeStep);
        int hpNextVal = Mathf.FloorToInt(Formula.CalcHealth(pcData, level + 1));
        
        // Each counter animates over 1 second from the previously shown value to the new one;
        // critical and defense are shown as percentages.
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[1], m_PrevAtt, attVal, 1f, false));
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[2], m_PrevCri, criVal, 1f, true));
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[4], m_PrevDef, defVal, 1f, true));
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[5], m_PrevHP, hpVal, 1f, false));
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[3], m_PrevMov, movVal, 1f, false));

        // Stored only after the coroutines start, so they receive the old values as their start.
        m_PrevAtt = attVal;
        m_PrevCri = criVal;
        m_PrevDef = defVal;
        m_PrevHP = hpVal;
        m_PrevMov = movVal;

        m_TxtPCInfos[0].Text = (TextDB.FindText(pcProfile.ShortName));
        m_TxtPCInfos[6].Text = (string.Format("{0}. {1}", m_LevelText, level));
        // Below the release level cap, the panel shows the gain and price of one more level. At
        // the cap, the gains and prices are blanked and the button is hidden.
        if (level < GameConstants.GrowthLevelMax_PC_Release)
        {
            m_TxtPCLevelUpInfo[1].Text = (string.Format("+{0}", attNextVal - attVal));
            m_TxtPCLevelUpInfo[2].Text = (string.Format("+{0:0.0}%", criNextVal - criVal));
            m_TxtPCLevelUpInfo[4].Text = (string.Format("+{0:0.0}%", defNextVal - defVal));
            m_TxtPCLevelUpInfo[5].Text = (string.Format("+{0}", hpNextVal - hpVal));
            m_TxtPCLevelUpInfo[3].Text = (string.Format("+{0}", movNextVal - movVal));

            Profile_GameItem linkedItem = ProfileDB.FindGameItemProfile(pcProfile.GrowthLinkedItemID);
            // The price row is looked up by the linked item's pricing ID and the current level, so
            // each level costs its own amount.
            Data_GameItemPrice priceData = DataDB.FindeGameItemPrice(linkedItem.Pricing_ID, level);

            m_CoinPrice = priceData.Currency_Coin;
            m_CrystalPrice = priceData.Currency_Crystal;

            m_TxtMoneyCost.Text = m_CoinPrice.ToString();
            m_TxtCrystalCost.Text = m_CrystalPrice.ToString();

            m_BtnLevelup.m_Transform.localPosition = new Vector3(205, -100f, -1f);
            m_BtnLevelup.gameObject.SetActiveRecursively(true);
        }
        else
        {
            m_TxtPCLevelUpInfo[1].Text = (string.Empty);
            m_TxtPCLevelUpInfo[2].Text = (string.Empty);
            m_TxtPCLevelUpInfo[4].Text = (string.Empty);
            m_TxtPCLevelUpInfo[5].Text = (string.Empty);
            m_TxtPCLevelUpInfo[3].Text = (string.Empty);

            m_TxtMoneyCost.Text = string.Empty;
            m_TxtCrystalCost.Text = string.Empty;

            // Moved far off-screen as well as deactivated.
            m_BtnLevelup.m_Transform.localPosition = new Vector3(205, -10000f, -1f);
            m_BtnLevelup.gameObject.SetActiveRecursively(false);
        }


        // Starts one above the release cap, so only perks at or below the cap can be chosen as the
        // next perk.
        int nextPerkLevel = GameConstants.GrowthLevelMax_PC_Release + 1;
        int perkDescriptionTextID = -1;

        foreach (System.Collections.Generic.KeyValuePair<int, Data_Perk> pair in pcData.Perks)
        {
            string texturePath;            
            
            // Locked
            if (GameConstants.GrowthLevelMax_PC_Release < pair.Key)
            {
                texturePath = string.Format("Textures/GUI/ui_levelup_perk_None");
            }
            else
            {
                texturePath = string.Format("Textures/GUI/{0}", pair.Value.Icon);
            }

            // A perk with no icon uses a skill texture picked by the character's facial set,
            // replacing either path chosen above.
            if(pair.Value.Icon == string.Empty)
            {
                texturePath = string.Format("Textures/BattleUI/Skill/skill_02_{0}", pcData.FacialSet);
            }

            // A key of 5 fills slot 0 and a key of 30 fills slot 5, so keys must fall in that
            // range of the 6 slots.
            m_ImgPerkIcon[pair.Key / 5 - 1].material.mainTexture = Resources.Load(texturePath, typeof(Texture)) as Texture;

            // Keeps the lowest perk level above the current level. At level 7 with perks at 5, 10
            // and 15, it picks 10.
            if ((pair.Key > level) && (nextPerkLevel > pair.Key))
            {
                nextPerkLevel = pair.Key;
                perkDescriptionTextID = pair.Value.DescriptionTextID;
            }
        }

        // No perk found means every reachable perk is already unlocked, so the max-level text is
        // shown instead.
        if (perkDescriptionTextID > -1)
        {
            m_TxtPerkTip.Text = TextDB.FindText(KeyChain.TEXT_UI_PerkTitle) + " " +
                                TextDB.FindText(KeyChain.TEXT_Attribute_Short_Lv) + ". " +
                                nextPerkLevel.ToString() + "\n  " +
                                TextDB.FindText(perkDescriptionTextID);
        }
        else
        {
            m_TxtPerkTip.Text = TextDB.FindText(KeyChain.TEXT_UI_PerkMaxlevel);
        }

        // Linear share of the max level plus a bonus per full 5 levels, found by integer division:
        // level 12 adds 2 × 0.0069 = 0.0138.
        float levelRate = (float)level / (float)GameConstants.GrowthLevelMax_PC;
		if (level < GameConstants.GrowthLevelMax_PC)
		{
	        levelRate += (level / 5) * 0.0069f;
		}
		else
		{
			levelRate += 0.0333333335f; 
		}

        // The bar is updated only while its object is active.
        if (m_LevelProgress.gameObject.active)
        {
            m_LevelProgress.SetValue(levelRate);
        }
    }

    /// <summary>
    /// Counts a label from start to end over the duration. Each fixed step adds (end - start) ×
    /// FixedTimeStep / duration and advances the time by Time.fixedDeltaTime, so the count arrives
    /// at end after duration seconds when the two steps match. The exact end value is written last.
    /// </summary>
    IEnumerator Co_SetNumber(LCTextC text, float start, float end, float duration, bool isPercent)
    {
        // An end of zero skips the animation and shows 0, or 0% for percentages.
        if (duration == 0 || end == 0)
        {
            if (!isPercent)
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
            while (duration > time)
            {
                time += Time.fixedDeltaTime;

                if (!isPercent)
                {
                    // The value is shown before it is incremented, so the first frame shows the
                    // start value.
                    text.Text = string.Format("{0:0}", startNum);
                }
                else
                {
                    text.Text = string.Format("{0:0.0}%", startNum);
                }

                startNum += addNum;
                yield return new WaitForFixedUpdate();
            }

            if (!isPercent)
            {
                text.Text = string.Format("{0:0}", endNum);
            }
            else
            {
                text.Text = string.Format("{0:0.0}%", endNum);
            }
        }
        yield return null;
    }
}
