/*
 * Runs the loading screen between scenes. On first launch, when UIController.m_IsStart is false,
 * it shows a logo on a white background and makes sure a payment UUID exists in PlayerPrefs. From
 * the third Update it initializes the DataDB tables, TextDB and ProfileDB one per frame, then
 * loads NextScene asynchronously. On later launches it shows a random localized tip and starts
 * loading NextScene at once. Update animates the loading message objects throughout, once the logo
 * phase is over.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour
{
    /// <summary>
    /// Scene loaded when loading finishes. Both Update and Coroutine_FirstLoading read it.
    /// </summary>
    public static string NextScene = "UIScene";
    public LCTextLineC m_TxtLoadingTip;

    public void SetLanguage()
    {
        // MAX stays only when UserStatus.Language matches none of the cases below, and it is then
        // written to the tip's font language as is.
        FONTLANGUAGE language = FONTLANGUAGE.MAX;

        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                language = FONTLANGUAGE.ENGLISH;
                m_TxtLoadingTip.m_LineSpace = 1f;
                m_TxtLoadingTip.m_LineWidth = 42;
                break;
            case LanguageType.Ko_KR:
                language = FONTLANGUAGE.KOREAN;
                m_TxtLoadingTip.m_LineSpace = 1.5f;
                m_TxtLoadingTip.m_LineWidth = 32;
                break;
            case LanguageType.Ja_JP:
                m_TxtLoadingTip.m_LineSpace = 0.9f;
                m_TxtLoadingTip.m_LineWidth = 30;
                language = FONTLANGUAGE.JAPANESE;
                break;
            // Count is handled with the same font and layout as English.
            case LanguageType.Count:
                language = FONTLANGUAGE.ENGLISH;
                m_TxtLoadingTip.m_LineSpace = 1f;
                m_TxtLoadingTip.m_LineWidth = 42;
                break;
        }
        m_TxtLoadingTip.m_FontLanguage = language;

        // The integer Random.Range excludes its upper bound, so rand is a valid position. With 5
        // tips, rand is 0..4, and rand 3 picks the fourth tip in dictionary enumeration order.
        // With no tips, rand is 0, the loop below never runs and the tip text is left unchanged.
        int rand = Random.Range(0, ProfileDB.FindTipsProfileList(KeyChain.TIPGROUP_Loading).Count);

        int count = 0;
        foreach (Profile_Tips tip in ProfileDB.FindTipsProfileList(KeyChain.TIPGROUP_Loading).Values)
        {
            if (count == rand)
            {
                m_TxtLoadingTip.Text = TextDB.FindText(tip.TextID);
                break;
            }
            count++;
        }
    }

    // Use this for initialization
    private void Start ()
    {
        // First-launch branch: logo only, with the message group hidden until Update swaps them.
        if (!UIController.m_IsStart)
        {
            m_LoadingLogo.active = true;
            LoadingGroupActive(false);

            Camera.mainCamera.backgroundColor = Color.white;

            // The UUID is generated once, stored under "paymentUUID", and read back on every later
            // launch, so it stays the same across runs.
            if (string.IsNullOrEmpty(IAPHandler.PaymentUUID))
            {
                if (!PlayerPrefs.HasKey("paymentUUID"))
                {
                    PlayerPrefs.SetString("paymentUUID", LCBinding.GetUUID());
                }
                IAPHandler.PaymentUUID = PlayerPrefs.GetString("paymentUUID");

                Debug.Log("IAPHandler.PaymentUUID = " + IAPHandler.PaymentUUID);
            }

        }
        else
        {
            m_LoadingLogo.active = false;
            SetLanguage();
            // Starts at 1, so element 0 stays visible as the first frame, matching m_Frame's
            // initial 0.
            for (int i = 1; i < m_LoadingMessages.Length; ++i)
            {
                m_LoadingMessages[i].active = false;
            }
            // Starting the timer here makes the first message swap happen 0.3 seconds after Start.
            // On first launch m_LastTime stays 0.
            m_LastTime = Time.time;
        }
        
        m_StartTime = Time.time;
        Time.timeScale = GlobalVariables.DefaultTimeScale;
    }

    /// <summary>
    /// Frame counter for Update. The post-increment compares the old value, so loading starts on
    /// the third Update call, after two frames have been drawn.
    /// </summary>
    private int count;
    private void Update()
    {
        if (count++ == 2)
        {
            if (!UIController.m_IsStart)
            {
                StartCoroutine("Coroutine_FirstLoading");
            }
            else
            {
                m_Operation = Application.LoadLevelAsync(NextScene);
            }
        }

        // m_LoadingTime only grows inside Coroutine_FirstLoading. So on first launch the logo is
        // replaced by the message group, on black, after 1.5 seconds of accumulated init work.
        if (m_LoadingTime > 1.5f && m_LoadingLogo.active)
        {
            m_LoadingLogo.active = false;
            LoadingGroupActive(true);
            Camera.mainCamera.backgroundColor = Color.black;
        }

        // On first launch, the message animation waits for the same 1.5-second threshold. On later
        // launches it runs from the start.
        if (UIController.m_IsStart || m_LoadingTime > 1.5f)
        {
            if (Time.time - m_LastTime >= 0.3f)
            {
                m_LoadingMessages[m_Frame].active = false;
                // Wraps through indices 0..7, so frame 7 moves to 0. m_LoadingMessages needs at
                // least eight entries.
                m_Frame = (m_Frame + 1) % 8;
                m_LoadingMessages[m_Frame].active = true;
                m_LastTime = Time.time;
            }
        }
    }

    IEnumerator Coroutine_FirstLoading()
    {
        float loadingBeginTime = Time.realtimeSinceStartup;
        // Each table index gets its own frame through yield, and the real time each step takes is
        // added to m_LoadingTime. Index 6 is not initialized.
        for (int i = 0; i < 8; ++i)
        {
            if (i == 6)
            {
                continue;
            }
            DataDB.Init(i);
            m_LoadingTime += Time.realtimeSinceStartup - loadingBeginTime;
            loadingBeginTime = Time.realtimeSinceStartup;
            yield return null;
        }

        TextDB.Init();
        m_LoadingTime += Time.realtimeSinceStartup - loadingBeginTime;
        loadingBeginTime = Time.realtimeSinceStartup;
        yield return null;

        ProfileDB.Init();
        m_LoadingTime += Time.realtimeSinceStartup - loadingBeginTime;
        loadingBeginTime = Time.realtimeSinceStartup;
        yield return null;

        // Purchase restore runs only on the TStore market, when no restore has been used and IAP
        // is not free.
        if (!UserStatus.IsUseRestore && !IAPHandler.FreeIAP && GameConstants.MarketType == AndroidMarketType.TStore)
        {
            InappTStorePluginKit.Restore();
        }
        yield return null;

        Application.LoadLevelAsync(NextScene);
    }

    /// <summary>
    /// Shows or hides every loading message object together.
    /// </summary>
    public void LoadingGroupActive(bool flag)
    {
        foreach (GameObject loading in m_LoadingMessages)
            loading.active = flag;
    }

    public GameObject[] m_LoadingMessages;
    public GameObject m_LoadingLogo;

    private AsyncOperation m_Operation;
    private int m_Frame;
    private float m_LastTime;
    private float m_StartTime;
    private float m_LoadingTime;
}
