/*
 * Drives the stage selection screen. It builds one button per stage of the current episode on a
 * grid under m_StageNodeParent, draws link lines between connected stages, and shows details of
 * the selected stage before sending the player on to narrative, tutorial or character selection.
 * Stage buttons report a sequential index as their event id, which OnEvent maps back through
 * m_StageList, while m_GridPositionList turns stage ids into row and column. Update and the
 * coroutines scroll the grid sideways by dragging, fling with decay, bounce back inside
 * [m_StageGridMin, m_StageGridMax] and snap to a column. Init must run before InitListener, since
 * it creates the selection cursor and loads the first episode.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class StageUIListener : LCEventListenerC
{
    public UIController m_Controller;


    public bool m_IsInit = false;
    /// <summary>
    /// A stage at row i and column j is placed at local (j*Grid_x, i*Grid_y), so rows run downward;
    /// the cursor and the link lines use the same mapping.
    /// </summary>
    private readonly float Grid_x = 114f; //x 좌표 상 가로 셀 사이즈
    private readonly float Grid_y = -114f; //y 좌표 상 세로 셀 사이즈

    private Profile_Episode m_EpisodeData;
    /// <summary>
    /// Running index handed to each stage button as its event id and used as the m_StageList key;
    /// ClearData restarts it at 0.
    /// </summary>
    private int eID = 0;
    private GameObject m_StageSelectCursor;
    private GameObject m_StageBackGround;
    /// <summary>
    /// Set by viewMove once a single frame moves more than 1 unit, and cleared at the end of
    /// Co_MoveBack or by InitListener; while it is set, OnEvent ignores every button event.
    /// </summary>
    private bool m_IsStageDrag = false;
    /// <summary>
    /// Largest column index that holds a stage, used by ChangeEpisode to derive m_StageGridMin.
    /// </summary>
    private int m_MaxGrid_x;

    /// <summary>
    /// Keyed by eID, the event id of the stage's button.
    /// </summary>
    private Dictionary<int, Profile_Stage> m_StageList = new Dictionary<int, Profile_Stage>();
    /// <summary>
    /// Keyed by stage id, with the value {row, column}. Stage ids must be unique within an episode,
    /// since Add throws on a duplicate key.
    /// </summary>
    private Dictionary<int, int[]> m_GridPositionList = new Dictionary<int, int[]>();
    /// <summary>
    /// Keyed by stage id, like m_GridPositionList.
    /// </summary>
    private Dictionary<int, StageButton> m_StageButtonList = new Dictionary<int, StageButton>();

    private LCEffectorC m_SelectCursorEffect;

    private List<GameObject> m_Lines = new List<GameObject>();

    /// <summary>
    /// Scroll limits for the parent's x. Max is the position with no column scrolled, and each
    /// further column moves it Grid_x toward Min. ChangeEpisode resets Min to Max through ClearData
    /// before recomputing it, so the starting 400 is replaced.
    /// </summary>
    private float m_StageGridMax = -400f;
    private float m_StageGridMin = 400f;


    public Transform m_StageNodeParent;
    public LCButtonC m_NextBtn;
    public LCButtonC m_EpisodeBtn;
    public LCTextC m_TxtStageName;
    public LCTextC m_TxtRatingDigit;
    public LCTextC m_TxtRating;
    public LCTextLineC m_TxtStageDescription;

    public LCTextC m_TxtEpisodeTitle;
    public Transform m_EpisodeTitleTxtBox;
    public LCEffectorC m_EffectEpisodeNew;
    public CashInfoUIListener m_CashInfo;
    public TeamMission m_TeamMission;

    /// <summary>
    /// Title length above which the episode title box is shrunk, and the shrink per extra
    /// character; SetLanguage sets both for each language.
    /// </summary>
    private int m_EPTextMaxLangth = 8;
    private float m_EPTextBoxRatio = 0.07f;

    private void OnEnable()
    {
        // Replays the new-episode effect when the screen becomes active again, but only if
        // EpisodeNewCheck left its renderer visible.
        if (m_EffectEpisodeNew.renderer.enabled)
        {
            m_EffectEpisodeNew.StartEffectAll();
        }
    }

    public void SetLanguage()
    {
        FONTLANGUAGE lang = FONTLANGUAGE.MAX;
        // Each case sets description wrapping, the title shrink threshold and the title box offset
        // together. An unlisted language keeps the previous layout values and passes
        // FONTLANGUAGE.MAX to the texts.
        switch(UserStatus.Language)
        {
            case LanguageType.En_US:
                m_TxtStageDescription.m_LineSpace = 1.000f;
                m_TxtStageDescription.m_LineWidth = 35;

                m_EPTextMaxLangth = 10;
                m_EPTextBoxRatio = 0.07f;
                m_EpisodeTitleTxtBox.localPosition = new Vector3(0f, 2f, -10f);

                lang = FONTLANGUAGE.ENGLISH;
                break;
            case LanguageType.Ko_KR:
                m_TxtStageDescription.m_LineSpace = 1.2f;
                m_TxtStageDescription.m_LineWidth = 23;

                m_EPTextMaxLangth = 8;
                m_EPTextBoxRatio = 0.07f;
                m_EpisodeTitleTxtBox.localPosition = new Vector3(0f, 0f, -10f);
                lang = FONTLANGUAGE.KOREAN;
                break;
            case LanguageType.Ja_JP:
                m_TxtStageDescription.m_LineSpace = 0.85f;
                m_TxtStageDescription.m_LineWidth = 18;

                m_EPTextMaxLangth = 8;
                m_EPTextBoxRatio = 0.07f;
                m_EpisodeTitleTxtBox.localPosition = new Vector3(0f, 0f, -10f);
                lang = FONTLANGUAGE.JAPANESE;
                break;
        }

        m_TxtRating.m_FontLanguage = lang;
        m_TxtStageName.m_FontLanguage = lang;
        m_TxtStageDescription.m_FontLanguage = lang;
        m_TxtEpisodeTitle.m_FontLanguage = lang;
    }

    public void Init()
    {
        // The language is set first, so the title threshold and fonts are in place before
        // ChangeEpisode and InitListener write texts.
        SetLanguage();

        // Both tutorial checks run on every Init, before the early return, so a pending pointer
        // can appear each time the screen is entered.
        CheckGambleTutorial();
        CheckClearedEpisode_1();
        // Only the first call builds the screen; later calls just refresh it through InitListener.
        if (m_IsInit)
        {
            InitListener();
            return;
        }
        else
        {
            m_IsInit = true;
        }

        // 화면상에 보여지는 부분의 크기를 구한다.
        Vector3 pos = transform.position + new Vector3(0f, 15f, 0f);
        // viewRect holds the screen-space drag area as (minX, maxX, minY, maxY), taken from a
        // viewRange-sized box centred 15 units above this object; Update ignores presses outside
        // it.
        Vector3 min = UnityEngine.Camera.mainCamera.WorldToScreenPoint(pos - new Vector3(viewRange.x, viewRange.y, 2f)/2.0f);
        Vector3 max = UnityEngine.Camera.mainCamera.WorldToScreenPoint(pos + new Vector3(viewRange.x, viewRange.y, 2f)/2.0f);

        viewRect = new Vector4(min.x, max.x, min.y, max.y);
        // The grid starts at m_StageGridMax, and moveStep must mirror the parent position because
        // the drag code moves from moveStep.
        m_StageNodeParent.position = new Vector3(m_StageGridMax, 91f, 200f);
        moveStep = m_StageNodeParent.position;

        // A negative id means no episode was chosen yet, so the first episode is used.
        if (UserStatus.LastEpisodeID < 0)
        {
            UserStatus.LastEpisodeID = KeyChain.EPISODE_FirstEpisode;
        }
        m_EpisodeData = ProfileDB.FindEpisodeProfile(UserStatus.LastEpisodeID);

        // The cursor must exist before ChangeEpisode, which hides it. It is parented to the grid
        // so that it scrolls with the stages.
        m_StageSelectCursor = ResourceManager.CreateObjectByPrefabName("UI_Stage_Select");
        m_StageSelectCursor.transform.parent = m_StageNodeParent;

        // The Next button stays greyed and unclickable until a stage is selected.
        m_NextBtn.m_MeshRenderer.material.SetFloat("_Colored", 0.0f);
        m_NextBtn.collider.enabled = false;

        m_SelectCursorEffect = m_StageSelectCursor.GetComponent<LCEffectorC>();

        ChangeEpisode(m_EpisodeData);
        // The owner is set before InitListener, which calls m_CashInfo.Init.
        m_CashInfo.m_Owner = this;
        InitListener();
    }

    /// <summary>
    /// Refreshes the screen after Init or when a popup hands control back. It resets drag state,
    /// re-reads the title, restores the last selected stage, refreshes every button and the
    /// new-episode mark, then re-enables input. Returns the screen's name.
    /// </summary>
    public override string InitListener()
    {
        isMouseDowned = false;
        m_CashInfo.Init();

        m_TxtEpisodeTitle.Text = TextDB.FindText(m_EpisodeData.Title);
        // Long titles shrink linearly: with a limit of 8 and a ratio of 0.07, a 12-character title
        // gets scale 1 - 4*0.07 = 0.72.
        if(m_TxtEpisodeTitle.Text.Length > m_EPTextMaxLangth)
        {
            m_EpisodeTitleTxtBox.localScale = Vector3.one - Vector3.one * (m_TxtEpisodeTitle.Text.Length - m_EPTextMaxLangth) * m_EPTextBoxRatio;
        }
        else
        {
            m_EpisodeTitleTxtBox.localScale = Vector3.one;
        }

        // The first stage is used when none was selected yet.
        if (UserStatus.LastStageID < 0)
        {
            UserStatus.LastStageID = KeyChain.STAGE_FirstStage;
        }
        SetStageSelectIcon(ProfileDB.FindStageProfile(UserStatus.LastStageID));

        // The saved stage is restored only when it belongs to the current episode's grid;
        // otherwise the cursor is hidden and Next keeps its current state.
        if ((UserStatus.LastStageID >= 0) && m_GridPositionList.ContainsKey(UserStatus.LastStageID))
        {
            // Scrolls the saved stage's column into view. Column 3 gives -400 - 3*114 = -742, and
            // the result is then clamped to [m_StageGridMin, m_StageGridMax].
            m_StageNodeParent.position = new Vector3
                (
                    m_StageGridMax - m_GridPositionList[UserStatus.LastStageID][1] * Grid_x,
                    m_StageNodeParent.position.y,
                    m_StageNodeParent.position.z
                );

            if (m_StageNodeParent.position.x < m_StageGridMin)
            {
                m_StageNodeParent.position = new Vector3(m_StageGridMin, m_StageNodeParent.position.y, m_StageNodeParent.position.z);
            }
            else if (m_StageNodeParent.position.x > m_StageGridMax)
            {
                m_StageNodeParent.position = new Vector3(m_StageGridMax, m_StageNodeParent.position.y, m_StageNodeParent.position.z);
            }

            m_StageSelectCursor.active = true;
            m_NextBtn.m_MeshRenderer.material.SetFloat("_Colored", 1.0f);
            m_NextBtn.collider.enabled = true;
            // Same cursor setup as the first selection in ClickToStage.
            m_SelectCursorEffect.m_EffectTypes[0].m_StartValue = new Vector3(2f, 2f, 1f);
            GlobalVariables.StageID = UserStatus.LastStageID;

            float posX = m_GridPositionList[UserStatus.LastStageID][1] * Grid_x;
            float posY = m_GridPositionList[UserStatus.LastStageID][0] * Grid_y;

            m_StageSelectCursor.transform.localPosition = new Vector3(posX, posY, 92f);
        }
        else
        {
            m_StageSelectCursor.active = false;
        }

        foreach(StageButton button in m_StageButtonList.Values)
        {
            button.Refresh();
        }

        // Evaluated again on every refresh, since it reads the current stage and item state.
        EpisodeNewCheck();

        m_IsStageDrag = false;
        // Input is re-enabled last, after the layout is restored.
        m_InputEnable = true;
        PopupUIManager.m_CurrentCashInfo = m_CashInfo;

        return "StageSelector";
    }

    /// <summary>
    /// Rebuilds the grid for another episode. ClearData drops the old buttons and lookups, then
    /// each non-null cell of StageGrid gets a button with its locked, new and cleared badges and
    /// entries in all three dictionaries. Afterwards the title, scroll limits and link lines are
    /// rebuilt, and KeyValueManager.Save runs after LastEpisodeID has changed.
    /// </summary>
    public void ChangeEpisode(Profile_Episode profile)
    {
        ClearData();
        
        m_StageSelectCursor.active = false;

        UserStatus.LastEpisodeID = profile.ID;
        // Cells are visited row by row, so eID numbers the stages in row-major order: row 0 gets
        // 0, 1, ... before row 1 continues the count.
        for (int i = 0; i < StageConstants.EpisodeGridRowCount; i++)
        {
            for (int j = 0; j < StageConstants.EpisodeGridColCount; j++)
            {
                Profile_Stage stage = profile.StageGrid[i][j];
                if (stage != null)
                {
                    GameObject stageButton = ResourceManager.CreateObjectByPrefabName("UI_Btn_Stage");
                    if(stageButton == null)
                    {
                        Debug.Log(123);
                    }
                    StageButton button = stageButton.GetComponent<StageButton>();
                    button.ConnectListener(this, eID, stage.Category);
                    StageStatus status = UserStatus.GetStageStatus(stage.ID);
                    // A stage without stored status shows none of the locked, new or cleared
                    // badges, and a rating of 0.
                    button.IsLocked(status != null && status.State == StageState.Locked);
                    button.IsNew(status != null && status.State == StageState.Unlocked);
                    button.IsAllClear(status != null && status.IsCleared, status != null ? status.HighRating : 0);
                    
                    button.transform.parent = m_StageNodeParent;
                    button.m_StageID = stage.ID;
                    button.transform.localPosition = new Vector3
                    (
                        j * Grid_x,
                        i * Grid_y,
                        100f
                    );

                    int[] pos = new int[] { i, j };

                    // The same stage placed in two cells would make the stage-id Add calls below
                    // throw.
                    m_StageList.Add(eID, stage);

                    m_GridPositionList.Add(stage.ID, pos);

                    m_StageButtonList.Add(stage.ID, button);

                    // Keeps the widest occupied column for the scroll limit.
                    m_MaxGrid_x = j > m_MaxGrid_x ? j : m_MaxGrid_x;
                    eID++;
                }
            }
        }
        EpisodeNewCheck();
        m_TxtEpisodeTitle.Text = TextDB.FindText(profile.Title);
        if (m_TxtEpisodeTitle.Text.Length > m_EPTextMaxLangth)
        {
            m_EpisodeTitleTxtBox.localScale = Vector3.one - Vector3.one * (m_TxtEpisodeTitle.Text.Length - m_EPTextMaxLangth) * m_EPTextBoxRatio;
        }
        else
        {
            m_EpisodeTitleTxtBox.localScale = Vector3.one;
        }

        m_EpisodeData = profile;

        // Relies on ClearData having reset the minimum to the maximum; e.g. with 5 columns (max index 4),
        // -400 - 4*114 = -856.
        m_StageGridMin -= Grid_x * m_MaxGrid_x;
        // The grid returns to the unscrolled position for the new episode.
        m_StageNodeParent.localPosition = new Vector3(m_StageGridMax, m_StageNodeParent.localPosition.y, m_StageNodeParent.localPosition.z);
        // Runs after the loop because the link lines are placed from m_GridPositionList.
        LinkedStage();

        KeyValueManager.Save();
    }

    /// <summary>
    /// Shows the new-episode mark when some released episode can be played but its initial stage is
    /// still locked. Requirements are combined with OR, so any single satisfied requirement makes
    /// the episode playable.
    /// </summary>
    void EpisodeNewCheck()
    {
        //에피소드 new
        m_EffectEpisodeNew.renderer.enabled = false;
        foreach (Profile_Episode profile in ProfileDB.EpisodeProfiles.Values)
        {
            if (profile.IsReleased)
            {
                bool canPlay = false;
                foreach (EpisodeRequirement r in profile.Requirements)
                {
                    switch (r.Condition)
                    {
                        // ALWAYS only calls EffectPlay on that episode's status and does not set
                        // canPlay.
                        case EpisodeRequirementCondition.ALWAYS:
                            UserStatus.GetEpisodeStatus(profile.ID).EffectPlay();
                            break;
                        case EpisodeRequirementCondition.CLEAR_EPISODE:
                            int lastID = ProfileDB.FindEpisodeProfile(r.ArgumentID).LastStageID;
                            if (UserStatus.GetStageStatus(lastID).IsCleared)
                            {
                                canPlay = true;
                            }
                            break;
                        case EpisodeRequirementCondition.GAME_ITEM:
                            // An owned Platinum Pass satisfies every GAME_ITEM requirement,
                            // whatever item that requirement names.
                            if ((UserStatus.GetGameItemCount(KeyChain.ITEM_Platinum_Pass) != 0) ||
                                (UserStatus.GetGameItemCount(r.ArgumentID) != 0))
                            {
                                canPlay = true;
                            }
                            break;
                    }
                }
                StageStatus status = UserStatus.GetStageStatus(profile.InitialStageID);
                if (canPlay && status.State == StageState.Locked)
                {
                    m_EffectEpisodeNew.renderer.enabled = true;
                    m_EffectEpisodeNew.StartEffectAll();
                    // One matching episode is enough, so the search stops here.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// One-shot pointer. While IsBuyEpisodeTutorial is set and the first episode's last stage has
    /// been cleared at least once, a tutorial points at the episode button, and the flag is cleared
    /// so that it never repeats.
    /// </summary>
    public void CheckClearedEpisode_1()
    {
        if(UserStatus.IsBuyEpisodeTutorial)
        {
            StageStatus status = UserStatus.GetStageStatus(ProfileDB.EpisodeProfiles[KeyChain.EPISODE_FirstEpisode].LastStageID);
            if(status.ClearCount > 0)
            {
                UITutorialManager UITutorial = PopupUIManager.CreateTutorialPoint(this);
                UITutorial.ConnectTutorialBtn(m_EpisodeBtn);
                UserStatus.IsBuyEpisodeTutorial = false;
            }
        }
    }
    /// <summary>
    /// Same pattern for the gamble button: it fires when the first tutorial stage is cleared and
    /// the second is still new, then clears IsGambleTutorial.
    /// </summary>
    public void CheckGambleTutorial()
    {
        if (UserStatus.IsGambleTutorial)
        {
            StageStatus status_1 = UserStatus.GetStageStatus(KeyChain.STAGE_EP1_TUTORIAL_1);
            StageStatus status_2 = UserStatus.GetStageStatus(KeyChain.STAGE_EP1_TUTORIAL_2);

            if (status_1.IsCleared && status_2.IsNew)
            {
                UITutorialManager UITutorial = PopupUIManager.CreateTutorialPoint(this);
                UITutorial.ConnectTutorialBtn(m_CashInfo.m_BtnGamble);
                UserStatus.IsGambleTutorial = false;
            }
        }
    }

    /// <summary>
    /// Resets everything ChangeEpisode rebuilds. Setting m_StageGridMin to m_StageGridMax is the
    /// base that ChangeEpisode's subtraction starts from. Stage buttons are destroyed here, while
    /// the link lines are removed by LinkedStage.
    /// </summary>
    private void ClearData()
    {
        eID = 0;
        m_StageGridMin = m_StageGridMax;

        m_NextBtn.m_MeshRenderer.material.SetFloat("_Colored", 0.0f);
        m_NextBtn.collider.enabled = false;

        m_TxtStageDescription.Text = string.Empty;
        m_TxtStageName.Text = string.Empty;

        m_StageList.Clear();
        m_GridPositionList.Clear();
        foreach (StageButton button in m_StageButtonList.Values)
        {
            Destroy(button.gameObject);
        }
        m_StageButtonList.Clear();
    }

    /// <summary>
    /// Button events are dropped while a drag is active, so releasing a drag over a button does not
    /// select it. The GO, BACK and EPISODE ids are tested first, and every other id is treated as
    /// an eID and looked up in m_StageList.
    /// </summary>
    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        if (!m_IsStageDrag)
        {
            if (eventType == TouchEventType.Down_And_Up    /*버튼이 눌러졌을때*/)
            {
                UIController.Instance.PlaySFX("SFX_UI_BUTTON", 0);
                if (eventID == (int)BUTTON_ID.GO)
                {
                    ClickToNext();
                }
                else if (eventID == (int)BUTTON_ID.BACK)
                {
                    m_Controller.ChangeUI(UI_STATE.Title);
                }
                else if (eventID == (int)BUTTON_ID.EPISODE)
                {
                    // The episode selector is unavailable when UseGStarBuild is set.
                    if(GameConstants.UseGStarBuild == false)
                    {
                    m_Controller.CreateEpisodeSelect();
                    }
                }
                else
                {
                    ClickToStage(eventID);
                }
            }
        }
    }

    /// <summary>
    /// Fills the detail panel and picks the cursor texture from the stage category. Only Minigame
    /// stages show a score, the stored HighScore beside a record label. Normal, Boss and Infinite
    /// set up the team mission display in its cleared or uncleared form, while Minigame and
    /// Narrative hide it.
    /// </summary>
    public void SetStageSelectIcon(Profile_Stage stage)
    {
        string nameTexture = null;
        string rating = string.Empty;
        if (stage != null)
        {
            StageStatus status = UserStatus.GetStageStatus(stage.ID);
            rating = status.HighScore.ToString();
            switch (stage.Category)
            {
                case StageCategory.Normal:
                    nameTexture = "UI_Normal";
                    rating = string.Empty;
                    m_TxtRating.Text = string.Empty;
                    if(!status.IsTeamMissionCleared)
                    {
                        m_TeamMission.TeamInit(DataDB.FindStageData(stage.ID).MissionMember);
                    }
                    else
                    {
                        m_TeamMission.TeamInit_Cleared(DataDB.FindStageData(stage.ID).MissionMember);
                    }
                    break;
                case StageCategory.Boss:
                    nameTexture = "UI_Boss";
                    rating = string.Empty;
                    m_TxtRating.Text = string.Empty;
                    if (!status.IsTeamMissionCleared)
                    {
                        m_TeamMission.TeamInit(DataDB.FindStageData(stage.ID).MissionMember);
                    }
                    else
                    {
                        m_TeamMission.TeamInit_Cleared(DataDB.FindStageData(stage.ID).MissionMember);
                    }
                    break;
                case StageCategory.Infinite:
                    rating = string.Empty;
                    nameTexture = "UI_Infinite";
                    if (!status.IsTeamMissionCleared)
                    {
                        m_TeamMission.TeamInit(DataDB.FindStageData(stage.ID).MissionMember);
                    }
                    else
                    {
                        m_TeamMission.TeamInit_Cleared(DataDB.FindStageData(stage.ID).MissionMember);
                    }
                    break;
                case StageCategory.Minigame:
                    nameTexture = "UI_Minigame";
                    m_TxtRating.Text = TextDB.FindText(KeyChain.TEXT_UI_Stage_Record);
                    m_TeamMission.AllDisable();
                    break;
                case StageCategory.Narrative:
                    rating = string.Empty;
                    nameTexture = "UI_Narrative";
                    m_TxtRating.Text = string.Empty;
                    m_TeamMission.AllDisable();
                    break;
            }
            m_TxtStageName.Text = TextDB.FindText(stage.Name);
            m_TxtStageDescription.Text = TextDB.FindText(stage.Description);
        }
        m_TxtRatingDigit.Text = rating;
        // A null stage leaves nameTexture null, which string.Format turns into an empty slot,
        // giving Textures/GUI/_Selected.
        nameTexture = string.Format("Textures/GUI/{0}_Selected", nameTexture);
        m_StageSelectCursor.renderer.material.mainTexture = Resources.Load(nameTexture, typeof(Texture)) as Texture;
    }

    /// <summary>
    /// Selects the stage behind a button's event id, and the first selection also shows the cursor
    /// and enables Next. The choice is stored in both GlobalVariables.StageID and
    /// UserStatus.LastStageID, so InitListener can restore it later.
    /// </summary>
    public void ClickToStage(int eventID)
    {
        if(!m_StageSelectCursor.active)
        {
            m_StageSelectCursor.active = true;
            m_NextBtn.m_MeshRenderer.material.SetFloat("_Colored", 1.0f);
            m_NextBtn.collider.enabled = true;
            m_SelectCursorEffect.m_EffectTypes[0].m_StartValue = new Vector3(2f, 2f, 1f);
        }

        // Throws for an id that is not a current stage button's eID.
        Profile_Stage stage = m_StageList[eventID];
        GlobalVariables.StageID = stage.ID;
        SetStageSelectIcon(stage);
        UserStatus.LastStageID = GlobalVariables.StageID;

        float posX = m_GridPositionList[GlobalVariables.StageID][1] * Grid_x;
        float posY = m_GridPositionList[GlobalVariables.StageID][0] * Grid_y;

        m_StageSelectCursor.transform.localPosition = new Vector3(posX, posY, 92f);

        // Stopping first restarts the cursor effect from the beginning on each click.
        m_SelectCursorEffect.StopEffect();
        m_SelectCursorEffect.StartEffect(0);
    }

    /// <summary>
    /// Reads GlobalVariables.StageID, which ClickToStage or InitListener sets in the same step that
    /// enables Next.
    /// </summary>
    public void ClickToNext()
    {
        var stage = ProfileDB.FindStageProfile(GlobalVariables.StageID);
        if (stage.Category == StageCategory.Narrative)
        {
            m_Controller.ChangeUI(UI_STATE.Narrative);
        }
        else if(GlobalVariables.StageID == KeyChain.STAGE_EP1_TUTORIAL_1)
        {
            // The first tutorial stage skips character selection and loads the game scene with a
            // fixed party of two.
            StartTutorial();
        }
        else
        {
            m_Controller.ChangeUI(UI_STATE.CharacterSelect);
        }
    }

    public void StartTutorial()
    {
        UserStatus.SelectedPlayerCharacters.Clear();
        UserStatus.SelectedPlayerCharacters.Add(KeyChain.PC_Farmer);
        UserStatus.SelectedPlayerCharacters.Add(KeyChain.PC_FlowerShop);
        UnityEngine.Application.LoadLevel("TestScene");
    }

    /// <summary>
    /// Redraws the connector lines. Old lines are destroyed, then every non-null entry of a stage's
    /// Links (0 up, 1 down, 2 left, 3 right) gets a line centred halfway to the linked stage. Link
    /// targets must be in this episode's grid, or the m_GridPositionList lookup throws.
    /// </summary>
    public void LinkedStage()
    {
        int i = 0;

        // One cell of distance maps to an x scale of 114/48 = 2.375.
        float stageInterval = (Grid_x / 48f);

        if (m_Lines.Count > 0)
        {
            for (int j = 0; j < m_Lines.Count; j++)
            {
                Destroy(m_Lines[j]);
            }
            m_Lines.Clear();
        }

        foreach (KeyValuePair<int, Profile_Stage> kvp in m_StageList)
        {
            Profile_Stage curStage = kvp.Value;

            for (int j = 0; j < 4; j++)
            {
                if (curStage.Links[j] != null)
                {
                    Vector3 lPos = new Vector3(m_GridPositionList[curStage.ID][1] * Grid_x, m_GridPositionList[curStage.ID][0] * Grid_y, 110f);
                    Vector3 lScale = new Vector3(3f, 1f, 1f);
                    Vector3 lRotate = new Vector3(0f, 0f, 0f);

                    switch (j)
                    {
                        case 0:
                            int dif = Mathf.Abs(m_GridPositionList[curStage.Links[j].ID][0] - m_GridPositionList[curStage.ID][0]);
                            lPos.y -= (Grid_y * 0.5f) * dif;
                            lScale.x = dif * stageInterval;
                            lRotate.z = 90f;
                            break;
                        case 1:
                            dif = Mathf.Abs(m_GridPositionList[curStage.Links[j].ID][0] - m_GridPositionList[curStage.ID][0]);
                            lPos.y += (Grid_y * 0.5f) * dif;
                            lScale.x = dif * stageInterval;
                            lRotate.z = 90f;
                            break;
                        case 2:
                            // Horizontal lines need no rotation; index 2 is centred to the left
                            // and index 3 to the right.
                            dif = Mathf.Abs(m_GridPositionList[curStage.Links[j].ID][1] - m_GridPositionList[curStage.ID][1]);
                            lPos.x -= (Grid_x * 0.5f) * dif;
                            lScale.x = dif * stageInterval;
                            break;
                        case 3:
                            dif = Mathf.Abs(m_GridPositionList[curStage.Links[j].ID][1] - m_GridPositionList[curStage.ID][1]);
                            lPos.x += (Grid_x * 0.5f) * dif;
                            lScale.x = dif * stageInterval;
                            break;
                    }

                    GameObject stageLink = ResourceManager.CreateObjectByPrefabName("UI_Stage_Line");
                    stageLink.transform.parent = m_StageNodeParent;
                    stageLink.transform.localScale = lScale; //라인의 스케일은 연결된 스테이지 사이의 칸 수에 따라 증감 한다.
                    stageLink.transform.Rotate(lRotate);
                    stageLink.transform.localPosition = lPos; //라인의 로컬 포지션은 인덱스값에 따라 증감한다.
                    m_Lines.Add(stageLink);
                }
            }
            i++;
        }
    }

    #region 드래그 로직

    //화면에 보여지는 영역
    public Vector2 viewRange = new Vector2(20f, 12f);
    /// <summary>
    /// Screen-space bounds (minX, maxX, minY, maxY) stored in x, y, z, w and set once by Init.
    /// </summary>
    private Vector4 viewRect;
    private Vector3 prevMousePos;
    private Vector3 mouseDownPos;
    private Vector3 mouseUpPos;
    private float mouseDownTime;                                         // 화면을 터치한 시간
    private bool isMouseDowned = false;                                  //마우스가 눌러진 상태냐?
    /// <summary>
    /// Must track m_StageNodeParent.position, which viewMove resyncs on each call.
    /// </summary>
    protected Vector3 moveStep;                                          //뷰의 움직임 변수

    //드래그 튜닝 할때의 변수
    private float mouseMoveTimeLimit = 0.8f;                             //이 시간 이하로 화면을 터치 했을 경우 관성 이동을 한다.
    protected float dragAc = 1000f;                                      //화면 드래그시(=마우스가 눌러졌을시) 감속도
    protected float moveBackTime = 0.25f;                                //뷰가 움직임을 멈추기 까지 걸리는 시간

    private void Update() // 유니티 업데이트 함수
    {
        // The back key works even while input is disabled: it closes the top popup, or returns to
        // the title when there was none.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(PopupUIManager.ExitPopup() == false)
            {
                UIController.Instance.ChangeUI(UI_STATE.Title);
            }
        }

        // 입력이 차단된 상태라면 아래의 프로세스는 할 필요가 없다.
        if (!m_InputEnable)
        {
            return;
        }

        // 마우스가 클릭될때
        if(Input.GetMouseButtonDown(0))
        {
            // 마우스의 클릭 지점?이 뷰가 보여지는 영역의 밖에 있냐?
            if(Input.mousePosition.x < viewRect.x || viewRect.y < Input.mousePosition.x)
            {
                isMouseDowned = false;
                return;
            }
            else if(Input.mousePosition.y < viewRect.z || viewRect.w < Input.mousePosition.y)
            {
                isMouseDowned = false;
                return;
            }

            // The coroutines are started by name so they can be stopped by name; a new press
            // cancels any fling, bounce or snap in progress.
            StopCoroutine("Co_FixedGrid");
            StopCoroutine("Co_MoveBack");
            StopCoroutine("Co_viewMove");

            isMouseDowned = true;
            prevMousePos = Input.mousePosition;
            mouseDownPos = Input.mousePosition;
            mouseDownTime = Time.time;
        }
        else if(Input.GetMouseButtonUp(0))
        {
            mouseUpPos = Input.mousePosition;
            // Press duration in seconds.
            float currentTime = Time.time - mouseDownTime;
            if (isMouseDowned)
            {
                // Quick releases fling, with a speed of horizontal distance over twice the
                // duration, scaled by ScreenSizeRatio; 300 px in 0.3 s gives 300 / 0.6 = 500 times
                // the ratio. Slower releases go straight to bounce back and snap.
                if (currentTime < mouseMoveTimeLimit)
                {
                    StopCoroutine("Co_viewMove");
                    StartCoroutine("Co_viewMove", (((mouseUpPos.x - mouseDownPos.x) / (currentTime * 2f)) * CameraSetManager.ScreenSizeRatio));

                }
                else
                {
                    StopCoroutine("Co_MoveBack");
                    StartCoroutine("Co_MoveBack");
                }
            }
            isMouseDowned = false;
        }

        // 마우스가 눌러진 상태라면! 터치되서 탭된게 아니라 드래그상태!
        if (isMouseDowned)
        {
            // While the press is held, the grid follows the finger by the x change since the last
            // frame, without clamping; the limits apply after release.
            viewMove((Input.mousePosition.x - prevMousePos.x)*CameraSetManager.ScreenSizeRatio);
            prevMousePos = Input.mousePosition;
        }
    }

    /// <summary>
    /// Shifts the grid sideways by step from its current position, and marks the gesture as a drag
    /// once a single step exceeds 1 unit, which then blocks button events.
    /// </summary>
    public void viewMove(float step)
    {
        if (Mathf.Abs(step) > 1f)
        {
            m_IsStageDrag = true;
        }
        //view의 포지션을 step만큼 이동을 시키고! 이동시키는 것은 x축
        moveStep = m_StageNodeParent.position;
        moveStep.x += step;
        m_StageNodeParent.position = moveStep;
    }

    /// <summary>
    /// Flings at _speed and slows by dragAc per second, so 500 units/s stops after 0.5 s, having
    /// covered about 125 units. It stops early once the next position is not strictly inside the
    /// limits; that position stays in moveStep without being applied, and Co_MoveBack settles from
    /// it.
    /// </summary>
    private IEnumerator Co_viewMove(float _speed)
    {
        
        //속도의 방향을 구해서 뷰의 움직임 방향을 구하고
        float direction = (_speed < 0)? -1 : 1;
        //스피드를 구한다!
        float speed = Mathf.Abs(_speed);

        // 스피드가 0이하가 될때 까지 움직인다.
        while(speed > 0f)
        {
            // 뷰의 위치에 속도와 방향을 곱해서 포지션을 구하고,
            moveStep.x += direction * speed * Time.deltaTime;
            // 뷰의 위치가 움직일수있어?
            if(!CanMove(moveStep))
            {
                break;
            }
            // 뷰의 위치를 이동시킨다.
            m_StageNodeParent.position = moveStep;
            // 스피드를 감가시켜준다.
            speed -= dragAc * Time.deltaTime;
            yield return null;
        }

        StopCoroutine("Co_MoveBack");
        StartCoroutine("Co_MoveBack");
    }

    /// <summary>
    /// The test is strict, so a position exactly on either limit counts as out of range.
    /// </summary>
    public bool CanMove(Vector3 pos)
    {
        if(pos.x > m_StageGridMin && pos.x < m_StageGridMax)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// When outside the limits, this returns to the nearer limit within moveBackTime, so being 100
    /// units past gives 100 / 0.25 = 400 units/s. Whether the loop ends early or times out, the
    /// position is then set exactly on that limit. A position inside the limits, or on one, starts
    /// Co_FixedGrid instead.
    /// </summary>
    public virtual IEnumerator Co_MoveBack()
    {
        float direction = 0;
        float speed = 0;

        // 현재 좌표가 x의 최소 값보다 작을때
        if(moveStep.x < m_StageGridMin)
        {
            // 이동할 스피드를 구한다.
            speed = Mathf.Abs(moveStep.x - m_StageGridMin) / moveBackTime;
            direction = 1;
        }
        else if(moveStep.x > m_StageGridMax)
        {
            speed = Mathf.Abs(moveStep.x - m_StageGridMax) / moveBackTime;
            direction = -1;
        }
        else
        {
            StopCoroutine("Co_FixedGrid");
            StartCoroutine("Co_FixedGrid");            
        }

        float moveTimer = moveBackTime;

        if(direction != 0)
        {
            // 시간을 다쓸때까지 돌린다.
            while(moveTimer > 0f)
            {
                //포지션을 변경한다.
                moveStep.x += direction * speed * Time.deltaTime;
                //범위 안으로 들어왔으면! 스탑
                if (CanMove(moveStep))
                {
                    break;
                }
                // 아직 범위 밖이면 움직이면서 현재 위치를 찍어라.
                m_StageNodeParent.position = moveStep;
                // 시간이 감소해야 루프가 끝나지?
                moveTimer -= Time.deltaTime;
                yield return null;
            }
            //max보다 클때
            if(direction < 0)
            {
                moveStep.x = m_StageGridMax;
            }
            else
            {
                //min보다 작을때
                moveStep.x = m_StageGridMin;
            }
            m_StageNodeParent.position = moveStep;
        }
        // Waiting for the end of the frame keeps m_IsStageDrag set for the rest of the frame in
        // which the movement settled.
        yield return new WaitForEndOfFrame();

        m_IsStageDrag = false;
    }

    /// <summary>
    /// Snaps an in-range position to a whole column. Because C# % keeps the dividend's sign, gap
    /// lies between -114 and 0. At x = -430, gap is -30 and the target is -400; at x = -500, gap is
    /// -100, more than half a cell, and the target is -500 - 14 = -514. Speed is the target's
    /// absolute x over moveTime, for example 400 / 5 = 80 units/s. The loop ends on passing the
    /// target or after 5 s, then the target is set exactly, and a gap of 0 does nothing.
    /// </summary>
    private IEnumerator Co_FixedGrid()
    {
        float moveTime = 5f;
        float direction = 0f;
        float speed = 0f;

        //m_StageGridMax의 값이 -400이므로 0 이하의 값이 나와야 한다.
        float currentPosX = moveStep.x - m_StageGridMax;

        //몫과 드래그된 칸수를 알 수 있다.
        float gap = currentPosX % Grid_x;
        float fixedGrid = 0;

        if (gap != 0)
        {
            if (Mathf.Abs(gap) < Grid_x * 0.5f)
            {
                fixedGrid = moveStep.x - gap;
                speed = Mathf.Abs(moveStep.x - gap) / moveTime;
                direction = 1;
            }
            else
            {
                fixedGrid = moveStep.x - (Grid_x + gap);
                speed = Mathf.Abs(moveStep.x - (Grid_x + gap)) / moveTime;
                direction = -1;
            }
        }

        float moveTimer = moveTime;
        if (direction != 0)
        {
            while (moveTimer > 0f)
            {
                moveStep.x += direction * speed * Time.deltaTime;

                if (direction == -1 && moveStep.x < fixedGrid)
                {
                    break;
                }
                if (direction == 1 && moveStep.x > fixedGrid)
                {
                    break;
                }

                m_StageNodeParent.position = moveStep;
                moveTimer -= Time.deltaTime;
                yield return null;
            }
            moveStep.x = fixedGrid;
            m_StageNodeParent.position = moveStep;
        }
    }
    #endregion
}
