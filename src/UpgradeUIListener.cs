/*
 * Runs the character level-up popup. Init activates it, takes input from the owning
 * CharUIListener, sets fonts and labels, and calls SetInformation. SetInformation computes current
 * and next-level stats, count-up animations, costs, perk icons and the progress bar. LevelUp
 * charges coin and crystal, raises the character's growth item by one, saves, redraws through
 * SetInformation and plays the Co_LevelUp effect, which LevelUpEffectInit can cancel and reset.
 * m_PCID is kept in step with the owner's m_PCID. Perk tips appear while an icon is pressed, and
 * Update clears them when the mouse button is released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradeUIListener : LCEventListenerC, IPopup
{
    public CharUIListener m_Owner;

    /// <summary>
    /// Slots as SetInformation fills them: 0 short name, 1 attack, 2 critical, 3 move, 4 defense, 5
    /// health, 6 level line. m_TxtPCLevelUpInfo uses the same indices 1 to 5 for the next-level
    /// gains.
    /// </summary>
    public LCTextC[] m_TxtPCInfos = new LCTextC[7];
    public LCTextC[] m_TxtPCLevelUpInfo = new LCTextC[7];
    public LCTextC[] m_TxtAttribute = new LCTextC[5];
    public LCTextC m_TxtMoneyCost;
    public LCTextC m_TxtCrystalCost;
    public MeshRenderer m_PerkTip_BG;
    public LCTextLineC m_TxtPerkTip;
    public MeshRenderer[] m_ImgPerkIcon = new MeshRenderer[6];
    public LCButtonC m_BtnLevelup;
    public LCProgressBarC m_LevelProgress;
    public GameObject m_LvUpEffectBG;
    public GameObject m_LvUpEffectParent;
    public LCEffectorC m_EffectHands;
    public LCEffectorC m_EffectHandMid;
    public LCEffectorC m_EffectHighlight;
    public LCEffectorC m_EffectLevelup;

    /// <summary>
    /// -1 means no character chosen yet. OnEnable then copies the owner's choice into it.
    /// </summary>
    public int m_PCID = -1;
    private int m_CoinPrice;
    private int m_CrystalPrice;

    /// <summary>
    /// Indexed by perk key / 5 - 1, the same as the m_ImgPerkIcon slots.
    /// </summary>
    private string[] m_ListPerkTip = new string[6];
    private string m_LevelText;
    /// <summary>
    /// SetInformation resets these to zero before starting the counters, so each redraw counts up
    /// from zero.
    /// </summary>
    private int m_PrevAtt;
    private int m_PrevMov;
    private int m_PrevHP;
    private float m_PrevCri;
    private float m_PrevDef;

    private enum Text_ID
    {
        Txt_ATT,
        Txt_CRI,
        Txt_MV,
        Txt_DEF,
        Txt_HP,
        Count,
    }

    public void Init(CharUIListener owner)
    {
        this.gameObject.SetActiveRecursively(true);
        owner.m_InputEnable = false;
        m_Owner = owner;
        SetLanguage();
        
        for (int i = 0; i < 7; i++)
        {
            m_TxtPCInfos[i].Text = string.Empty;
            m_TxtPCLevelUpInfo[i].Text = string.Empty;
        }
        SetInformation(m_Owner.m_PCID);
        LevelUpEffectInit();
        m_PerkTip_BG.enabled = false;
        m_TxtPerkTip.Text = string.Empty;
    }

    /// <summary>
    /// Clears the effects and any open perk tip, and returns this popup's name string.
    /// </summary>
    public override string InitListener()
    {
        LevelUpEffectInit();
        m_PerkTip_BG.enabled = false;
        m_TxtPerkTip.Text = string.Empty;
        return "CharacterLevelup";
    }

    public void Exit()
    {
        // The popup is hidden before the owner is re-initialised and the popup list is popped.
        this.gameObject.SetActiveRecursively(false);
        m_Owner.InitListener();
        PopupUIManager.ListPop();
    }

    private enum Button_ID
    {
        LevelUp,
        LevelUpEffectSkip,
        Exit,
        PerkIcon_1,
        PerkIcon_2,
        PerkIcon_3,
        PerkIcon_4,
        PerkIcon_5,
        PerkIcon_6,
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        // Buttons act on a full press and release. Perk icons act on touch-down, so a tip stays
        // visible only while the button is held, until Update clears it.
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
                case Button_ID.Exit:
                    UIController.Instance.PlaySFX("SFX_UI_BUTTON");
                    Exit();
                    break;
                default:
                    break;
            }
        }
        else if (eventType == TouchEventType.TouchBegan_MouseDown)
        {
            switch ((Button_ID)eventID)
            {
                case Button_ID.PerkIcon_1:
                    EnablePerkTip(0);
                    break;
                case Button_ID.PerkIcon_2:
                    EnablePerkTip(1);
                    break;
                case Button_ID.PerkIcon_3:
                    EnablePerkTip(2);
                    break;
                case Button_ID.PerkIcon_4:
                    EnablePerkTip(3);
                    break;
                case Button_ID.PerkIcon_5:
                    EnablePerkTip(4);
                    break;
                case Button_ID.PerkIcon_6:
                    EnablePerkTip(5);
                    break;
            }
        }
    }

    private void EnablePerkTip(int index)
    {
        // The tip background is placed 70 units above the pressed icon.
        m_PerkTip_BG.transform.position = m_ImgPerkIcon[index].transform.position + new Vector3(0, 70, 0);
        m_PerkTip_BG.enabled = true;
        m_TxtPerkTip.Text = m_ListPerkTip[index];
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            m_PerkTip_BG.enabled = false;
            m_TxtPerkTip.Text = string.Empty;
        }
    }

    public void SetLanguage()
    {
        // For an unhandled language, the font stays MAX and the tip keeps its previous line width
        // and spacing.
        FONTLANGUAGE fontLanguage = FONTLANGUAGE.MAX;
        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                fontLanguage = FONTLANGUAGE.ENGLISH;
                m_TxtPerkTip.m_LineWidth = 19;
                m_TxtPerkTip.m_LineSpace = 1.0f;
                break;

            case LanguageType.Ko_KR:
                fontLanguage = FONTLANGUAGE.KOREAN;
                m_TxtPerkTip.m_LineWidth = 12;
                m_TxtPerkTip.m_LineSpace = 1.0f;
                break;

            case LanguageType.Ja_JP:
                m_TxtPerkTip.m_LineWidth = 8;
                m_TxtPerkTip.m_LineSpace = 0.85f;
                fontLanguage = FONTLANGUAGE.JAPANESE;
                break;
        }

        m_TxtPCInfos[6].m_FontLanguage = fontLanguage;
        m_TxtAttribute[(int)Text_ID.Txt_ATT].m_FontLanguage = fontLanguage;
        m_TxtAttribute[(int)Text_ID.Txt_DEF].m_FontLanguage = fontLanguage;
        m_TxtAttribute[(int)Text_ID.Txt_CRI].m_FontLanguage = fontLanguage;
        m_TxtAttribute[(int)Text_ID.Txt_HP].m_FontLanguage = fontLanguage;
        m_TxtAttribute[(int)Text_ID.Txt_MV].m_FontLanguage = fontLanguage;
        m_TxtPCInfos[0].m_FontLanguage = fontLanguage;
        m_TxtPerkTip.m_FontLanguage = fontLanguage;

        m_TxtAttribute[(int)Text_ID.Txt_ATT].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_STR);
        m_TxtAttribute[(int)Text_ID.Txt_DEF].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_DR);
        m_TxtAttribute[(int)Text_ID.Txt_CRI].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_CRI);
        m_TxtAttribute[(int)Text_ID.Txt_MV].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_MV);
        m_TxtAttribute[(int)Text_ID.Txt_HP].Text = TextDB.FindText(KeyChain.TEXT_Attribute_Short_HT);
        m_LevelText = TextDB.FindText(KeyChain.TEXT_Attribute_Short_Lv);
        // The level line shows only the label here. SetInformation later rewrites it with the
        // numbers.
        m_TxtPCInfos[6].Text = m_LevelText;
    }

    private void OnEnable()
    {
        if (m_Owner == null)
        {
            LevelUpEffectInit();
            return;
        }
        // When no character is set, the owner's choice is used. If the owner also has none, it
        // falls back to the owner's first team member.
        if (m_PCID == -1)
        {
            if (m_Owner.m_PCID == -1)
            {
                m_Owner.m_PCID = m_Owner.TeamMember[0];
            }
            m_PCID = m_Owner.m_PCID;
        }
        LevelUpEffectInit();
    }

    public void LevelUp()
    {
        Profile_PC targetProfile = ProfileDB.FindPCProfile(m_PCID);
        GameItem targetItem = UserStatus.GetGameItem(targetProfile.GrowthLinkedItemID);
        GameItem coin = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
        GameItem crystal = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);

        // Both currencies are checked before either is spent, so a failed check charges nothing
        // and opens the not-enough popup instead.
        if ((coin.Remain >= m_CoinPrice) && (crystal.Remain >= m_CrystalPrice))
        {
            m_Owner.m_CashInfo.SubMoney(GameItemSubtractReason.Consume, m_CoinPrice);
            m_Owner.m_CashInfo.SubCrystal(GameItemSubtractReason.Consume, m_CrystalPrice);
            // The level is the count of the growth-linked item (see SetInformation), so adding one
            // raises the level by one.
            targetItem.AddValue(GameItemAddReason.Obtain, 1);
            GA.API.Design.NewEvent("Item:CharacterLevel:" + KeyChain.IntKeyToStringKey(targetItem.ID) + ":" + targetItem.Remain.ToString());
            KeyValueManager.Save();
            MissionManager.CheckMissionComplete(MissionCheckSituation.OnUpgrade);
            // Redrawing after the purchase shows the new level, the next gains and the next price
            // before the effect plays.
            SetInformation(m_PCID);
            m_LvUpEffectParent.SetActiveRecursively(true);
            // Started by name so that StopCoroutine("Co_LevelUp") in LevelUpEffectInit can stop
            // it.
            StartCoroutine("Co_LevelUp");
            m_Owner.m_CharInfo.SetInfomation(m_PCID);
            return;
        }
        else
        {
            PopupUIManager.CreateNotEnoughUIPopup(m_Owner, this);
        }
    }

    public void LevelUpEffectInit()
    {
        // Stops any running effect and puts each effector back at the start value of its first
        // effect type, so the next level-up plays from the beginning.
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
        // The level-up effect's scale is also reset to that same start value.
        m_EffectLevelup.m_Transfom.localScale = m_EffectLevelup.m_EffectTypes[0].m_StartValue;
        m_LvUpEffectParent.SetActiveRecursively(false);
    }

    private IEnumerator Co_LevelUp()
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
        // Timeline: all effects start, the hands switch to effect 1 after 1.7 s, and everything
        // resets 0.2 s later, about 1.9 s in total.
        yield return new WaitForSeconds(1.7f);
        m_EffectHands.StartEffect(1);
        yield return new WaitForSeconds(0.2f);
        LevelUpEffectInit();
    }

    public void SetInformation(int pcID)
    {
        m_PCID = pcID;
        m_Owner.m_PCID = pcID;
        m_PrevAtt = 0;
        m_PrevCri = 0;
        m_PrevDef = 0;
        m_PrevHP = 0;
        m_PrevMov = 0;
        Profile_PC pcData = ProfileDB.FindPCProfile(pcID);
        // An unknown profile leaves all texts and prices as they were.
        if (pcData == null)
        {
            return;
        }

        Data_ReservableUnit targetData = DataDB.FindObjectData(pcID) as Data_ReservableUnit;
        int level = UserStatus.GetGameItemCount(pcData.GrowthLinkedItemID);
        // A level below 1 hands selection to the owner's first team member instead of showing this
        // character.
        if (level < 1)
        {
            m_Owner.SelectCharCell(m_Owner.GetFirstTeamMember());
            return;
        }
        int att = Mathf.FloorToInt(Formula.CalcStat(targetData, level, ObjectStat.Strength));
        // Rate times 100 gives a percent, and flooring at tenths truncates to one decimal: 0.12345
        // becomes 123.45, floored to 123, which gives 12.3.
        float cri = Mathf.Floor(Formula.CalcCriticalRate(targetData, level, 1, 0) * 100f * 10f) / 10f;
        float def = Mathf.Floor(Formula.CalcDefenseRate(targetData, level, 1) * 100f * 10f) / 10f;
        // Move speed is divided by GameConstants.FixedTimeStep and then floored to a whole number.
        int mov = Mathf.FloorToInt(Formula.CalcMoveSpeed(targetData, level, 1) / GameConstants.FixedTimeStep);
        int hp = Mathf.FloorToInt(Formula.CalcHealth(targetData, level, 1));

        // The next-level values are used only for the +gain texts below.
        int attAfter = Mathf.FloorToInt(Formula.CalcStat(targetData, level + 1, ObjectStat.Strength));
        float criAfter = Mathf.Floor(Formula.CalcCriticalRate(targetData, level + 1, 1, 0) * 100f * 10f) / 10f;
        float defAfter = Mathf.Floor(Formula.CalcDefenseRate(targetData, level + 1, 1) * 100f * 10f) / 10f;
        int movAfter = Mathf.FloorToInt(Formula.CalcMoveSpeed(targetData, level + 1, 1) / GameConstants.FixedTimeStep);
        int hpAfter = Mathf.FloorToInt(Formula.CalcHealth(targetData, level + 1, 1));

        // Each counter runs from its m_Prev value, reset to zero above, up to the current value
        // over one second.
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[1], m_PrevAtt, att, 1, false));
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[2], m_PrevCri, cri, 1, true));
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[4], m_PrevDef, def, 1, true));
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[5], m_PrevHP, hp, 1, false));
        StartCoroutine(Co_SetNumber(m_TxtPCInfos[3], m_PrevMov, mov, 1, false));
        m_PrevAtt = att;
        m_PrevCri = cri;
        m_PrevDef = def;
        m_PrevHP = hp;
        m_PrevMov = mov;

        m_TxtPCInfos[0].Text = TextDB.FindText(pcData.ShortName);
        // Below the release cap, the level line reads like "Lv. 3  >>  4" using m_LevelText. The
        // price comes from the item's Pricing_ID at the current level.
        if (level < GameConstants.GrowthLevelMax_PC_Release)
        {
            m_TxtPCInfos[6].Text = string.Format("{0}. {1}  >>  {2}", m_LevelText, level, level + 1);
            m_TxtPCLevelUpInfo[1].Text = string.Format("+{0}", attAfter - att);
            m_TxtPCLevelUpInfo[2].Text = string.Format("+{0:0.0}%", criAfter - cri);
            m_TxtPCLevelUpInfo[4].Text = string.Format("+{0:0.0}%", defAfter - def);
            m_TxtPCLevelUpInfo[5].Text = string.Format("+{0}", hpAfter - hp);
            m_TxtPCLevelUpInfo[3].Text = string.Format("+{0}", movAfter - mov);

            Profile_GameItem levelUp = ProfileDB.FindGameItemProfile(pcData.GrowthLinkedItemID);
            Data_GameItemPrice price = DataDB.FindeGameItemPrice(levelUp.Pricing_ID, level);
            m_CoinPrice = price.Currency_Coin;
            m_CrystalPrice = price.Currency_Crystal;
            m_TxtMoneyCost.Text = m_CoinPrice.ToString();
            m_TxtCrystalCost.Text = m_CrystalPrice.ToString();
            // At the cap, the level-up button is moved to y -10000 and deactivated. Here it is put
            // back in view and activated.
            m_BtnLevelup.m_Transform.localPosition = new Vector3(210, -130, -1);
            m_BtnLevelup.gameObject.SetActiveRecursively(true);
        }
        else
        {
            m_TxtPCInfos[6].Text = string.Format("{0}. {1}", m_LevelText, level);
            m_TxtPCLevelUpInfo[1].Text = string.Empty;
            m_TxtPCLevelUpInfo[2].Text = string.Empty;
            m_TxtPCLevelUpInfo[4].Text = string.Empty;
            m_TxtPCLevelUpInfo[5].Text = string.Empty;
            m_TxtPCLevelUpInfo[3].Text = string.Empty;
            m_TxtMoneyCost.Text = string.Empty;
            m_TxtCrystalCost.Text = string.Empty;

            m_BtnLevelup.m_Transform.localPosition = new Vector3(210, -10000, -1);
            m_BtnLevelup.gameObject.SetActiveRecursively(false);
        }

        // Perk keys map to icon slots by key / 5 - 1: key 5 goes to slot 0, key 30 to slot 5.
        foreach (KeyValuePair<int, Data_Perk> perk in targetData.Perks)
        {
            string perkIconFileName;
            // Perks above the release cap get the "None" icon. An empty Icon is checked afterwards
            // and overrides both choices with a skill icon picked by FacialSet.
            if (GameConstants.GrowthLevelMax_PC_Release < perk.Key)
            {
                perkIconFileName = string.Format("Textures/GUI/ui_levelup_perk_None");
            }
            else
            {
                perkIconFileName = string.Format("Textures/GUI/{0}", perk.Value.Icon);
            }
            if (perk.Value.Icon == string.Empty)
            {
                perkIconFileName = string.Format("Textures/BattleUI/Skill/skill_02_{0}", targetData.FacialSet);
            }
            m_ImgPerkIcon[(perk.Key / 5) - 1].material.mainTexture = Resources.Load(perkIconFileName, typeof(Texture)) as Texture;
            m_ListPerkTip[(perk.Key / 5) - 1] = TextDB.FindText(perk.Value.DescriptionTextID);
        }

        // The fill is level / GrowthLevelMax_PC plus 0.0069 for each full five levels, using
        // integer division: level 12 adds 2 × 0.0069 = 0.0138. At or above the max it adds 1/30
        // instead, so the value goes past 1.
        float barValue = (float)level / (float)GameConstants.GrowthLevelMax_PC;
        if (level < GameConstants.GrowthLevelMax_PC)
        {
            barValue += (level/5) * 0.0069f;
        }
        else
        {
            barValue += 1.0f/30.0f;
        }

        // The bar is updated only while its object is active.
        if (m_LevelProgress.gameObject.active)
        {
            m_LevelProgress.SetValue(barValue);
        }
    }

    private IEnumerator Co_SetNumber(LCTextC text, float start, float end, float duration, bool isPercent)
    {
        // A zero duration or a zero target shows "0" or "0%" at once, without counting.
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
            // Step per fixed update: with a 0.02 step, counting from 0 to 50 over 1 s adds 1 each
            // step.
            float addNum = (endNum - startNum) * GameConstants.FixedTimeStep / duration;
            float time = 0;
            // Elapsed time grows by Time.fixedDeltaTime, while the step size uses
            // GameConstants.FixedTimeStep.
            while (duration > time)
            {
                time += Time.fixedDeltaTime;
                if (!isPercent)
                {
                    text.Text = string.Format("{0:0}", startNum);
                }
                else
                {
                    text.Text = string.Format("{0:0.0}%", startNum);
                }
                startNum += addNum;
                yield return new WaitForFixedUpdate();
            }
            // The exact target is written at the end, so rounding drift from repeated additions is
            // never left on screen.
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
