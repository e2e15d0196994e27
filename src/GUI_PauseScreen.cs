/*
 * Shows a pause overlay with the current stage's briefing texts and the crystal and money gained
 * so far, and freezes the game by setting the time scale to 0. Resume hides the overlay and
 * restores the battle time scale.
 */
using UnityEngine;

public class GUI_PauseScreen : MonoBehaviour {

    public GameObject m_PauseScreen = null;
    public LCTextC    m_TxtStageTitle = null;
    public LCTextLineC m_TxtStageDesc = null;
    public LCTextC    m_TxtCrystal = null;
    public LCTextC    m_TxtMoney = null;

    GameManager m_GameManager;

    void Start()
    {
        SetLanguage();
        m_PauseScreen.SetActiveRecursively(false);
        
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

        m_TxtStageTitle.m_FontLanguage = fontLanguage;
        m_TxtStageDesc.m_FontLanguage = fontLanguage;
    }
    public void Pause()
    {
        // Looked up lazily on the first pause, so the game manager must exist by then.
        if (m_GameManager == null)
            m_GameManager = TriggerManager.GameManagerInstance;

        Data_Stage data = m_GameManager.Data;

        if (data != null)
        {
            m_TxtStageTitle.Text = TextDB.FindText(data.BriefingTitle);
            m_TxtStageDesc.Text = TextDB.FindText(data.BriefingDescription);
        }

        m_TxtCrystal.Text = string.Format("+{0}", m_GameManager.Crystal);
        m_TxtMoney.Text = string.Format("+{0}", m_GameManager.Money);
        m_PauseScreen.SetActiveRecursively(true);

        // With timeScale 0, Time.deltaTime is 0, so motion driven by it halts.
        Time.timeScale = 0;
        
    }
    public void Resume()
    {
        m_PauseScreen.SetActiveRecursively(false);
        // Restores the battle speed rather than 1, so any battle speed-up survives a pause.
        Time.timeScale = GlobalVariables.BattleTimeScale;
    }
}
