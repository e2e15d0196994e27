/*
 * Drives the stage loading screen: SetLanguage picks per-language fonts and layout limits at
 * Start, SetBriefing fills the stage title and briefing texts, and SetProgress forwards a value to
 * the gauge. SetLoadingState moves the screen through loading, waiting for a tap (with a prompt
 * blinked by a coroutine) and end, which stops that coroutine and hides everything. The title box
 * is shrunk when a localized title runs past the language's length limit.
 */
using UnityEngine;
using System.Collections;

public class GUI_LoadingScreen : MonoBehaviour {

    public GameObject m_LoadingScreen = null;
    public Transform  m_TxtBoxTitle = null;
    public LCTextC    m_TxtStageTitle = null;
    public LCTextC    m_TxtBriefingTitle = null;
    public LCTextLineC m_TxtBriefingDesc = null;
    public GameObject m_LoadingBar          = null;
    public GameObject m_MessageTapToPlay    = null;
    public LCProgressBarC m_LoadingBarGauge = null;

    /// <summary>
    /// Fetched in Start; while it is null the blink coroutine skips its per-frame work.
    /// </summary>
    Renderer          m_MessageTapToPlayRenderer = null;

    readonly Color StartColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Fully transparent white, the far end of the prompt's blink.
    /// </summary>
    readonly Color EndColor = new Color(1f, 1f, 1f, 0f);

    // title box shrinks when the title is longer than this
    int m_TitleMaxLangth = 0;
    float m_TitleRatio = 0;
    
    // Use this for initialization
	void Start () 
    {
        SetLanguage();

        if (m_MessageTapToPlay != null)
        {
            m_MessageTapToPlayRenderer = m_MessageTapToPlay.GetComponent<MeshRenderer>();
        }
    }
    public void SetLanguage()
    {
        // A language outside the three cases keeps MAX and leaves the title limit and ratio at 0,
        // so titles are never shrunk.
        FONTLANGUAGE fontLanguage = FONTLANGUAGE.MAX;

        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                m_TitleMaxLangth = 18;
                m_TitleRatio = 0.05f;

                m_TxtBriefingDesc.m_LineSpace = 1;
                m_TxtBriefingDesc.m_LineWidth = 50;

                fontLanguage = FONTLANGUAGE.ENGLISH;
                break;
            case LanguageType.Ko_KR:
                m_TitleMaxLangth = 19;
                m_TitleRatio = 0.05f;

                m_TxtBriefingDesc.m_LineSpace = 1.3f;
                m_TxtBriefingDesc.m_LineWidth = 50;

                fontLanguage = FONTLANGUAGE.KOREAN;
                break;
            case LanguageType.Ja_JP:
                m_TitleMaxLangth = 15;
                m_TitleRatio = 0.05f;

                m_TxtBriefingDesc.m_LineSpace = 0.9f;
                m_TxtBriefingDesc.m_LineWidth = 28;

                fontLanguage = FONTLANGUAGE.JAPANESE;
                break;
        }

        m_TxtStageTitle.m_FontLanguage = fontLanguage;
        m_TxtBriefingTitle.m_FontLanguage = fontLanguage;
        m_TxtBriefingDesc.m_FontLanguage = fontLanguage;
    }

    public void SetLoadingState(LoadingState state)
    {
        switch (state)
        {
            case LoadingState.Loading :                
                if (m_LoadingScreen != null) 
                {
                    // Only the root is toggled here, unlike the recursive calls used in the other
                    // states.
                    m_LoadingScreen.active = true;
                }
               
                if (m_LoadingBar != null)
                {
                    m_LoadingBar.active = true;
                }
                if (m_MessageTapToPlay != null)
                {
                    m_MessageTapToPlay.active = false;
                }
                break;

            case LoadingState.WaitingTap :
                if (m_LoadingScreen != null) 
                {
                    m_LoadingScreen.active = true;
                }

                if (m_LoadingBar != null)
                {
                    m_LoadingBar.SetActiveRecursively(false);
                }
                if (m_MessageTapToPlay != null)
                {
                    m_MessageTapToPlay.active = true;
                }

                
                // Started by name so the End state can stop it with StopCoroutine by the same
                // name.
                StartCoroutine("Co_TapToStart", 0.5f);
                break;

            case LoadingState.End :                
                StopCoroutine("Co_TapToStart");

                if (m_LoadingScreen != null)
                {
                    m_LoadingScreen.SetActiveRecursively(false);
                }

                break;
        }
        
    }

    public void SetProgress(float val)
    {
        m_LoadingBarGauge.SetValue(val);
    }
    public void SetBriefing(Data_Stage data)
    {
        if (m_TxtStageTitle != null)
        {
            Profile_Stage stage = ProfileDB.FindStageProfile(data.ID);
            m_TxtStageTitle.Text = TextDB.FindText(stage.Name);			
            // Example: English has limit 18 and ratio 0.05; a 22-character title gives 4, so every
            // scale axis drops by 0.2, from 1 to 0.8. The change is applied to the current scale,
            // so each call shrinks from wherever the box already is.
            int val = m_TxtStageTitle.Text.Length - m_TitleMaxLangth;
            if (val > 0)
            {
                Vector3 scale = m_TxtBoxTitle.transform.localScale;
                m_TxtBoxTitle.transform.localScale = scale - Vector3.one * (val * m_TitleRatio);
            }
        }
        if (m_TxtBriefingTitle != null)
        {
            m_TxtBriefingTitle.Text = TextDB.FindText(data.BriefingTitle);
        }
        if (m_TxtBriefingDesc != null)
        {
            m_TxtBriefingDesc.Text = TextDB.FindText(data.BriefingDescription);
        }
        
        
    }

    IEnumerator Co_TapToStart(float time)
    {        
        while (true)
        {
            if (m_MessageTapToPlayRenderer != null)
            {
                // PingPong with 0.5 runs from 0 to 0.5 and back, and dividing by 0.5 maps that to
                // 0..1, so the prompt fades from opaque to clear and back once per second.
                float lerp = Mathf.PingPong(Time.time, time) / time;
                Color c = Color.Lerp(StartColor, EndColor, lerp);
                m_MessageTapToPlayRenderer.material.color = c;
            }
            yield return null;
        }

    }
}
