/*
 * Controls the revive prompt: Init binds the game manager, shows the panel, localizes its texts
 * and enables the revive button only when the player owns enough crystals for the revive cost.
 * Button events call back into the game manager to revive or to shorten the wait, and UpdateTime
 * shows the countdown with a tick sound and a brief text pop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReviveGUIListener : LCEventListenerC
{    
    /// <summary>
    /// Last shown countdown value; it starts at 10, so an UpdateTime(10) call is ignored.
    /// </summary>
    int m_Time = 10;
    public AudioSource m_AudioSource;

    public GameManager m_GameManager;
    public LCTextC m_TxtRevive;
    public LCTextC m_TxtCost;
    public LCTextC m_TxtRemainTime;
    public LCTextC m_TxtNotEnoughCrystal;
    public LCTextC m_TxtCurrentOwnedCrystal;
    public LCTextC m_TxtCrystal;
    public LCButtonC m_BtnRevive;
    public Texture m_BtnOff;
    public Texture m_BtnOn;

    public bool Enabled = false;

    /// <summary>
    /// Event IDs are cast to this enum, so ID 0 means revive and ID 1 means skip.
    /// </summary>
    enum Button_ID : int
    {
        Revive, 
        SkipRevive
    }

    // Use this for initialization
    public void Awake()
    {
        // Added at runtime with the tick clip from Resources; playOnAwake is off so it sounds only
        // when the countdown changes.
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.playOnAwake = false;
        m_AudioSource.clip = Resources.Load("Sound/SFX/MetaUI/SFX_UI_GAMBLE_HIGHLIGHT") as AudioClip;

        m_Time = 10;
    }

    public void SetLanguage()
    {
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

        m_TxtRevive.m_FontLanguage = fontLanguage;
        m_TxtRevive.Text = TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_CONTINUE_RIVIVE"));
        
        m_TxtNotEnoughCrystal.m_FontLanguage = fontLanguage;
        m_TxtNotEnoughCrystal.Text = TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_CONTINUE_NOT_ENOUGH"));
        
        m_TxtCurrentOwnedCrystal.m_FontLanguage = fontLanguage;
        m_TxtCurrentOwnedCrystal.Text = TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_CONTINUE_OWNEDCRYSTAL"));
    }


    public void Init(GameManager gameManager)
    {        
        m_GameManager = gameManager;
        gameObject.SetActiveRecursively(true);

        SetLanguage();

        Enabled = true;
        
        m_TxtRemainTime.m_TextObj.characterSize = 2.5f;

        int currentCrystal = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal);
        m_TxtCost.Text = m_GameManager.ReviveCostCrystal.ToString();
        m_TxtCrystal.Text = currentCrystal.ToString();

        // Example: a cost of 5 with 3 crystals disables the button's collider so it cannot be
        // touched, and shows the not-enough text.
        if (m_GameManager.ReviveCostCrystal > currentCrystal)
        {
            m_BtnRevive.m_MeshRenderer.material.mainTexture = m_BtnOff;
            m_BtnRevive.m_BoxCollider.enabled = false;
            m_BtnRevive.m_BtnDown = false;

            m_TxtNotEnoughCrystal.m_MeshRenderer.enabled = true;
            
        }
        else
        {
            m_BtnRevive.m_MeshRenderer.material.mainTexture = m_BtnOn;
            m_BtnRevive.m_BoxCollider.enabled = true;

            m_TxtNotEnoughCrystal.m_MeshRenderer.enabled = false;
        }
       
    }

    public void Disable()
    {
        Enabled = false;
        gameObject.SetActiveRecursively(false);
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        switch ((Button_ID)eventID)
        {
            case Button_ID.Revive:
                {
                        m_GameManager.Revive();
                }
                break;
            case Button_ID.SkipRevive:
                {                    
                    // Skipping only works once the countdown is at 4 or below.
                    if (m_Time <= 4)
                    {
                        m_GameManager.SkipWaitingTime(2);                    
                    }
                }

                break;
        }
    }


    public void UpdateTime(int time)
    {
        // Only a changed value refreshes, so repeated calls with the same value play no extra tick
        // or pop.
        if (m_Time != time)
        {
            m_Time = time;
            m_TxtRemainTime.Text = time.ToString();
            m_AudioSource.Play();
            StartCoroutine(Co_UpdateTime());
        }
    }

    IEnumerator Co_UpdateTime()
    {
        float currentSize = 2.5f;
        float effectTime = 0;

        while (effectTime < 0.2f)
        {
            // Multiplying effectTime by 5 maps 0 to 0.2 seconds onto 0 to 1, so the size shrinks
            // from 5 to 2.5; at 0.1 seconds it is 3.75.
            m_TxtRemainTime.m_TextObj.characterSize = Mathf.Lerp(currentSize * 2.0f, currentSize, effectTime * 5.0f);
            effectTime += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact base size, since the loop may exit before the ratio reaches 1.
        m_TxtRemainTime.m_TextObj.characterSize = currentSize;
    }
}
