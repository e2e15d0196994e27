/*
 * Shows a stage's narrative as a sequence of pages, then records the stage as played and returns
 * to stage select. Init loads the stage's page list, resets the index to 0 and starts
 * Co_NarrativeAnimation. That coroutine loads the page image (from an expansion asset bundle on
 * Google Play builds, otherwise from Resources), cross-fades it with the previous image, then
 * starts Co_NarrativeText, which fades the text in and shows the next button again. Next, fired by
 * that button, moves to the following page or, on the last one, updates the stage status and
 * leaves. Back, fired by Escape, leaves from any page with the same updates. The page index, page
 * list and image bundle are shared by all of these calls.
 */
using System.Collections;
using UnityEngine;

public class NarrativePlayUIListener : LCEventListenerC
{
    /// <summary>
    /// Event IDs for this listener's buttons; ID 0 is Next, which OnEvent sends to Next().
    /// </summary>
    private enum BTN_ID
    {
        Next
    }

    public UIController m_Controller;
    public LCTextLineC m_NarrativeText;
    public LCButtonC m_NextBtn;
    public MeshRenderer m_ImgNarrativeNext;
    public MeshRenderer m_ImgNarrativePrev;
    public MeshRenderer m_ImgTextBG;

    /// <summary>
    /// Pages in display order. Init replaces this with the current stage profile's list.
    /// </summary>
    private OrderedList<Profile_Narrative> m_NarrativeList = new OrderedList<Profile_Narrative>();
    /// <summary>
    /// Index of the page being shown. Next only advances it while index + 1 &lt; Count.
    /// </summary>
    private int m_CurNarrativeIndex;

    /// <summary>
    /// Filled by the first Co_NarrativeAnimation run on Google Play builds, and unloaded when Next
    /// leaves the last page.
    /// </summary>
    private AssetBundle m_ImageBundle;

    /// <summary>
    /// Sets line spacing, wrap width and font for the user's language. For any other language the
    /// font is FONTLANGUAGE.MAX and spacing and width keep their old values.
    /// </summary>
    public void SetLanguage()
    {
        FONTLANGUAGE FontLanguage = FONTLANGUAGE.MAX;

        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                m_NarrativeText.m_LineSpace = 0.9f;
                m_NarrativeText.m_LineWidth = 61;

                FontLanguage = FONTLANGUAGE.ENGLISH;
                break;
            case LanguageType.Ko_KR:
                m_NarrativeText.m_LineSpace = 1.35f;
                m_NarrativeText.m_LineWidth = 42;

                FontLanguage = FONTLANGUAGE.KOREAN;
                break;
            case LanguageType.Ja_JP:
                m_NarrativeText.m_LineSpace = 0.9f;
                m_NarrativeText.m_LineWidth = 32;

                FontLanguage = FONTLANGUAGE.JAPANESE;
                break;
        }
        m_NarrativeText.m_FontLanguage = FontLanguage;
    }

    public void Init()
    {
        SetLanguage();

        m_CurNarrativeIndex = 0;
        m_NarrativeList = ProfileDB.FindStageProfile(GlobalVariables.StageID).Narratives;
        // Stopping by name first keeps an animation left over from an earlier visit from running
        // beside the new page-0 one.
        StopCoroutine("Co_NarrativeAnimation");
        StartCoroutine("Co_NarrativeAnimation", m_CurNarrativeIndex);

        m_NarrativeText.Text = string.Empty;
        m_NextBtn.gameObject.SetActiveRecursively(false);

        // Both images begin at alpha 0, so the first page fades in from nothing. The coroutine
        // writes its own alpha on each frame after this.
        Color tempColor = Color.white;
        tempColor.a = 0;
        m_ImgNarrativePrev.material.color = tempColor;
        m_ImgNarrativeNext.material.color = tempColor;

        // Sends an analytics design event for this stage, keyed by the string form of the stage
        // ID.
        GA.API.Design.NewEvent("Stage:Progress:" + KeyChain.IntKeyToStringKey(GlobalVariables.StageID));
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        switch ((BTN_ID)eventID)
        {
            case BTN_ID.Next:
                Next();
                break;
        }
    }

    public void Next()
    {
        // With 3 pages the index goes 0 to 1 to 2, and a press on index 2 takes the else branch.
        if (m_CurNarrativeIndex + 1 < m_NarrativeList.Count)
        {
            ++m_CurNarrativeIndex;
            // The button only appears again once Co_NarrativeText has faded the new text in.
            StartCoroutine("Co_NarrativeAnimation", m_CurNarrativeIndex);
        }
        
        else
        {
            Profile_Stage stageProfile = ProfileDB.FindStageProfile(GlobalVariables.StageID);

            if (stageProfile != null)
            {
                StageStatus status = UserStatus.GetStageStatus(stageProfile.ID);
                if (status != null)
                {
                    // The narrative counts as one trial and one clear, with score 0 and rating
                    // 100. Missions are then checked as they are at a stage end.
                    status.HighScore = 0;
                    status.HighRating = 100;
                    status.TrialCount = status.TrialCount + 1;
                    status.ClearCount = status.ClearCount + 1;

                    MissionManager.CheckMissionComplete(MissionCheckSituation.OnStageEnd, true, 0f);
                }
            }

            // Clearing both textures makes the first page of the next visit differ from the
            // previous texture, so it fades in.
            m_ImgNarrativeNext.material.mainTexture = null;
            m_ImgNarrativePrev.material.mainTexture = null;

            // Because ClearCount was just incremented, it equals 1 only on the first completion.
            // Only then does LastStageID move to the next stage, or stay on this one when
            // NextStageID is negative.
            if (UserStatus.GetStageStatus(stageProfile.ID).ClearCount == 1)
            {
                UserStatus.LastStageID = stageProfile.NextStageID >= 0 ? stageProfile.NextStageID : stageProfile.ID;
                UserStatus.LastClearedStageID = stageProfile.ID;
            }

            m_Controller.ChangeUI(UI_STATE.StageSelect);

            if (GameConstants.MarketType == AndroidMarketType.GooglePlay)
            {
                if (m_ImageBundle != null)
                {
                    // Unload(true) also destroys the textures that were loaded from the bundle.
                    m_ImageBundle.Unload(true);

                }
            }
        }
    }

    /// <summary>
    /// Leaves the narrative from any page, with the same status updates as finishing the last page.
    /// </summary>
    public void Back()
    {
        Profile_Stage stageProfile = ProfileDB.FindStageProfile(GlobalVariables.StageID);

        if (stageProfile != null)
        {
            StageStatus status = UserStatus.GetStageStatus(stageProfile.ID);
            if (status != null)
            {
                status.HighScore = 0;
                status.HighRating = 100;
                status.TrialCount = status.TrialCount + 1;
                status.ClearCount = status.ClearCount + 1;

                MissionManager.CheckMissionComplete(MissionCheckSituation.OnStageEnd, true, 0f);
            }
        }

        m_ImgNarrativeNext.material.mainTexture = null;
        m_ImgNarrativePrev.material.mainTexture = null;

        if (UserStatus.GetStageStatus(stageProfile.ID).ClearCount == 1)
        {
            UserStatus.LastStageID = stageProfile.NextStageID >= 0 ? stageProfile.NextStageID : stageProfile.ID;
            UserStatus.LastClearedStageID = stageProfile.ID;
        }

        m_Controller.ChangeUI(UI_STATE.StageSelect);
    }

    /// <summary>
    /// On Google Play builds this loads by name from the asset bundle, and returns null while the
    /// bundle is not loaded. Otherwise it loads from Resources under Textures/Narrative.
    /// </summary>
    public Texture GetNarrativeImg(string resource)
    {
        if (GameConstants.MarketType == AndroidMarketType.GooglePlay)
        {
            if (m_ImageBundle != null)
            {
                return m_ImageBundle.Load(resource) as Texture;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return Resources.Load(string.Format("Textures/Narrative/{0}", resource), typeof(Texture2D)) as Texture2D;
        }
    }

    IEnumerator Co_NarrativeAnimation(int index)
    {
        if (GameConstants.MarketType == AndroidMarketType.GooglePlay)
        {
            if (m_ImageBundle == null)
            {
                string obbPath = GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath());

                // Reads Narrative.unity3d from inside the main OBB through a jar:file URL, with
                // cache version 0.
                WWW bundle = WWW.LoadFromCacheOrDownload("jar:file://" + obbPath + "!/Narrative.unity3d", 0);
                yield return bundle;

                // On an error the bundle stays null, so GetNarrativeImg returns null for this
                // page.
                if(bundle.error == null)
                {
                    m_ImageBundle = bundle.assetBundle;
                }
            }
        }

        m_ImgNarrativeNext.material.mainTexture = GetNarrativeImg(m_NarrativeList[index].Resource);

        // When a page reuses the previous image, the fade is skipped and only the text fades.
        if (m_ImgNarrativeNext.material.mainTexture != m_ImgNarrativePrev.material.mainTexture)
        {
            m_NextBtn.gameObject.SetActiveRecursively(false);
            // This sets the image alpha to 0, so both colours read below start transparent.
            TransparentNarrative();

            Color prevImgColor = m_ImgNarrativeNext.material.color;
            Color nextImgColor = m_ImgNarrativeNext.material.color;

            // Alpha rises by 0.1 each frame until it passes 1.0, while the previous image (except
            // on page 0) fades the opposite way. After three steps, for example, the next image is
            // at 0.3 and the previous one at 0.7.
            while (nextImgColor.a <= 1.0f)
            {
                nextImgColor.a += 0.1f;

                if (index > 0)
                {
                    prevImgColor.a = 1.0f - nextImgColor.a;
                    m_ImgNarrativePrev.material.color = prevImgColor;
                }

                m_ImgNarrativeNext.material.color = nextImgColor;

                yield return new WaitForEndOfFrame();
            }

            // Keeps the shown texture so the next page can compare against it and fade out from
            // it.
            m_ImgNarrativePrev.material.mainTexture = m_ImgNarrativeNext.material.mainTexture;
        }

        StartCoroutine("Co_NarrativeText", index);

        yield return null;
    }

    IEnumerator Co_NarrativeText(int index)
    {
        m_NarrativeText.Text = TextDB.FindText(m_NarrativeList[index].Text);
        for (int i = 0; i < 5; ++i)
        {
            m_NarrativeText.Text = m_NarrativeText.Text;
        }
        m_ImgTextBG.enabled = true;
        Color c = m_NarrativeText.m_MeshRenderer.material.color;
        // The text fades at 0.05 per frame, taking about twice as many frames as the image.
        while (c.a <= 1.0f)
        {
            c.a += 0.05f;
            m_NarrativeText.m_MeshRenderer.material.color = c;
            yield return new WaitForEndOfFrame();
        }
        // The last page puts the OK texture on the button; earlier pages put the arrow texture on
        // it.
        if (index == m_NarrativeList.Count - 1)
        {
            m_NextBtn.m_MeshRenderer.material.mainTexture = Resources.Load("Textures/GUI/UI_Btn_OK", typeof(Texture2D)) as Texture2D;
        }
        else
        {
            m_NextBtn.m_MeshRenderer.material.mainTexture = Resources.Load("Textures/GUI/UI_Arrow", typeof(Texture2D)) as Texture2D;
        }
        m_NextBtn.gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Hides the page image and the text by setting their alpha to 0, and turns off the text
    /// background.
    /// </summary>
    public void TransparentNarrative()
    {
        Color color = m_ImgNarrativeNext.material.color;
        color.a = 0;
        m_ImgNarrativeNext.material.color = color;

        color = m_NarrativeText.m_MeshRenderer.material.color;
        color.a = 0;
        m_NarrativeText.m_MeshRenderer.material.color = color;

        m_ImgTextBG.enabled = false;
    }

    #region Unity Function
    void Update()
    {
        // Back runs only when ExitPopup() returns false.
        if (Input.GetKeyDown(KeyCode.Escape) && !PopupUIManager.ExitPopup())
        {
            Back();
        }
    }

    #endregion Unity Function
}
