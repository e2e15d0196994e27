/*
 * Drives a popup that walks through a list of newly unlocked character IDs one by one. Each step
 * shows the character's name, description and face, grants the character's first level, refreshes
 * the owner's swipe list and saves. The OK button advances to the next ID and closes the popup
 * once the list is used up.
 */
using System.Collections.Generic;

using UnityEngine;


public class PCUnlockedUIListener : LCEventListenerC, IPopup
{
    enum Btn_ID { OK }

    CharUIListener m_Owner;
    List<int> m_ListUnlockedPC;

    int m_Index;

    public MeshRenderer m_RendererPC;
    public LCTextC m_TxtTitle;
    public LCTextC m_TxtPCName;
    public LCTextLineC m_TxtDesc;

    public void SetLanguage()
    {
        FONTLANGUAGE fontLanguage = FONTLANGUAGE.MAX;
        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                m_TxtDesc.m_LineSpace = 1f;
                m_TxtDesc.m_LineWidth = 60;

                fontLanguage = FONTLANGUAGE.ENGLISH;
                break;
            case LanguageType.Ko_KR:
                m_TxtDesc.m_LineSpace = 1.2f;
                m_TxtDesc.m_LineWidth = 50;

                fontLanguage = FONTLANGUAGE.KOREAN;
                break;
            case LanguageType.Ja_JP:
                m_TxtDesc.m_LineSpace = 0.9f;
                m_TxtDesc.m_LineWidth = 40;

                fontLanguage = FONTLANGUAGE.JAPANESE;
                break;
        }

        m_TxtPCName.m_FontLanguage = fontLanguage;
        m_TxtDesc.m_FontLanguage = fontLanguage;
        m_TxtTitle.m_FontLanguage = fontLanguage;
        m_TxtTitle.Text = TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_UI_UNLOCKED_POPUP_TITLE"));
    }

    /// <summary>
    /// Shows the first character right away, so the list must hold at least one ID.
    /// </summary>
    public void Init(CharUIListener owner, List<int> listUnlockedPC)
    {
        gameObject.SetActiveRecursively(true);
        SetLanguage();
        m_Owner = owner;
        m_ListUnlockedPC = listUnlockedPC;
        m_Index = 0;

        UnlockPC();
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        switch ((Btn_ID)eventID)
        {
            case Btn_ID.OK:                
                // m_Index already points past the character on screen, so this is true while
                // unshown IDs remain.
                if (m_Index < m_ListUnlockedPC.Count)
                {
                    UnlockPC();
                }
                else
                {
                    Exit();
                }
                break;
        }
    }

    /// <summary>
    /// Hides the popup, reinitialises the owner and removes this popup from the popup list.
    /// </summary>
    public void Exit()
    {
        gameObject.SetActiveRecursively(false);
        m_Owner.InitListener();
        PopupUIManager.ListPop();
    }

    public void UnlockPC()
    {
        UIController.Instance.PlaySFX("SFX_UI_TITLE");

        Profile_PC profile = ProfileDB.FindPCProfile(m_ListUnlockedPC[m_Index]);
        Data_Unit pcData = DataDB.FindObjectData(profile.ID) as Data_Unit;

        m_TxtDesc.Text = (TextDB.FindText(profile.UnlockedPopupDescTextID));
        m_TxtPCName.Text = (TextDB.FindText(profile.ShortName));
        m_RendererPC.material.mainTexture = Resources.Load(string.Format("Textures/BattleUI/Face/{0}_CLASSIC_NORMAL",
                                                            pcData.FacialSet), typeof(Texture2D)) as Texture2D;
        GameItem pcLevel = UserStatus.GetGameItem(profile.GrowthLinkedItemID);
        // Adding 1 to the growth item raises the level from 0 to 1, which is what makes the
        // character owned.
        pcLevel.AddValue(GameItemAddReason.Purchase, 1);

        // Refreshes the owner's swipe list at the newly unlocked character's position.
        m_Owner.m_SwipeController.Refresh(m_Owner.m_SwipeController.FindIndexByPCID(profile.ID));

        KeyValueManager.Save();
        // Advanced only after the save, ready for the next OK press.
        m_Index++;
    }
}
