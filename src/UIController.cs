/*
 * Scene-level singleton that switches the meta UI between the title, stage select, character
 * select and narrative panels, plays BGM and SFX, and runs first-launch, purchase-restore and
 * date-based event checks. Awake publishes the instance and connects the IAP handler. Start opens
 * Title on the first entry in the process and StageSelect after that, keyed on the static
 * m_IsStart, which ChangeUI sets when stage select first opens. ChangeUI records m_State, and
 * CreateEpisodeSelect and GetCurrentListener both branch on it. Background music comes from an
 * asset bundle loaded lazily from the expansion file.
 */
using UnityEngine;
using System.Collections;

public class UIController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it is null before any instance wakes and then refers to the most
	/// recently awakened controller.
	/// </summary>
	public static UIController Instance
	{
		get { return instance; }
	}
	private static UIController instance;
	
	/// <summary>
	/// Static, so it survives scene reloads; it decides whether Start opens Title or StageSelect.
	/// </summary>
	public static bool m_IsStart = false;
	public static bool m_IsPurchaseTiming;
	private static readonly int m_EventDate_Start = 20130404;	// 이벤트 시작일 
	private static readonly int m_EventDate_End = 30130511;		// 이벤트 종료일
	
	private static readonly int m_KakaoEventDate_Start = 20130404;	// 카카오 한정 이벤트 시작일
	private static readonly int m_KakaoEventDate_End = 20130415;	// 카카오 한정 이벤트 종료일
	
	public static string FaceBook_URL = "http://www.facebook.com/ExamplePage";
	/// <summary>
	/// UI들을 관리한다.
	/// </summary>
	public CharUIListener m_CharUIListener;
	public StageUIListener m_StageUIListener;
	public NarrativePlayUIListener m_NarrativeUIListener;
	public TitleUIListener m_TitleUIListener;
	public CashInfoUIListener m_CashInfoUIListener;

    public GameObject m_MainFrame;
	
	
	public AudioSource m_BGMAudioSource;
	/// <summary>
	/// Five pooled sources, which caps how many UI sounds can overlap.
	/// </summary>
	public AudioSource[] m_SFXAudioSource = new AudioSource[5];
	
	UI_STATE m_State;
	
		
	void Awake()
	{
		instance = this;	
		IAPHandler.ConnectHandler();
	
	}
	void Start()
	{
		/// 첫 접속이라면 타이틀로 시작
		if(m_IsStart == false)
		{
			m_State = UI_STATE.Title;
			ChangeUI(UI_STATE.Title);
			
			// 카카오 첫 진입 보상
			int todayDateInt = System.DateTime.Now.Year * 10000 + System.DateTime.Now.Month * 100 + System.DateTime.Now.Day;
			if( todayDateInt >= m_KakaoEventDate_Start && todayDateInt <= m_KakaoEventDate_End )
			{
				// The notice shows when today is later than the stored KakaoEventDate; this method
				// does not update that stored value.
				if( todayDateInt > UserStatus.KakaoEventDate )
				{
					PopupUIManager.CreateKakaoNoticeUIListener(m_TitleUIListener);
					m_TitleUIListener.m_IsKakaoEvent = true;
				}
			}
		}
		/// 이미 접속했다면 다시 스테이지선택씬
		else
		{
			m_State = UI_STATE.StageSelect;
			ChangeUI(UI_STATE.StageSelect);		
		}

		// 한번도 구매 복원을 하지 않은 사용자의 경우 강제 구매 복원
		if ( UserStatus.IsUseRestore == false )
		{
			// The restore runs only for the GooglePlay market when IAP is not free.
			if ( IAPHandler.FreeIAP == false && GameConstants.MarketType == AndroidMarketType.GooglePlay )
			{
				RRInappBillingPluginKit.Restore();
			}
		}

		// 첫 시작의 경우
		if ( UserStatus.IsFirstStart == true )
		{
			UserStatus.IsFirstStart = false;

			var tMarket = GameConstants.MarketType;

			// A first start from NaverStore marks restore as done and shows the level-1 event
			// reward from DataDB.
			if ( tMarket == AndroidMarketType.NaverStore )
			{
				UserStatus.IsUseRestore = true;

				var eventIntKey		= KeyChain.StringKeyToIntKey( "EVENT_MARKET_NSTORE" );
				var eventReward		= DataDB.FindEventReward( eventIntKey, 1 );
				var rewardCoin		= eventReward.Reward_Coin;
				var rewardCrystal	= eventReward.Reward_Crystal;
				PopupUIManager.CreateRewardUIListener( m_TitleUIListener, EventRewardType.NaverStore, rewardCoin, rewardCrystal );
			}
		}
	}
	// 아프리카 TV 프리캐시 보상 요청
	System.Collections.IEnumerator Co_AfreecaRequest()
	{
	    int siteID		 	= AppDriver.Android.AppDriverTracker.siteID;
		string secretKey 	= AppDriver.Android.AppDriverTracker.secretKey;
		int rewardID		= AppDriver.Android.AppDriverTracker.rewardID;
		string uid			= SystemInfo.deviceUniqueIdentifier;
		string token		= null;
		
		using (AndroidJavaClass avpActivity = new AndroidJavaClass("com.fenvora.alienvspeopleplugin.AlienVsPeopleActivity"))
		{	
			token = avpActivity.CallStatic<string>( "sha1", siteID + "&" + uid, secretKey );
		}
		
		string url		= "http://mobile.garrilio.co.jp/api/reword_api/start?"+ "siteid=" + siteID + "&" + "identifier=" + uid + "&" + "token=" + token;
		WWW www			= new WWW( url );	
		
		yield return www;
		
		if ( string.IsNullOrEmpty( www.error ) == false )
		{
			Debug.Log( "www.error = " + www.error );
		}
		else
		{
			Hashtable data = JSON.JsonDecode( www.text ) as Hashtable;
			string resultType = string.Empty;
		
    		if ( data.ContainsKey("Result") == true )
			{
				resultType = data["Result"].ToString();
			
				if ( resultType == "OK" ) 
				{					
					int pointCount	= 0;
					
					/// 캐시지급
					if ( data.ContainsKey("Point") == true && int.TryParse( data["Point"].ToString(), out pointCount ) == true )
					{
						if ( pointCount > 0 ) 
						{
							PopupUIManager.CreateRewardUIListener( null, EventRewardType.AppDriver, 0, pointCount );												
						}						
					}					
                }
			}
		}
		
		yield return null;
	}
	
	
	/// <summary>
	/// 상태 변환 시 UI를 적절하게 변경한다.
	/// </summary>
	/// <param name="state">State.</param>
	public void ChangeUI(UI_STATE state)
	{
		// Each case deactivates the other panels and then activates and inits the target panel;
		// stage and character select also make their listener the cash info owner.
		switch (state)
		{
			case UI_STATE.Title:
				m_MainFrame.SetActiveRecursively(false);
				m_StageUIListener.gameObject.SetActiveRecursively(false);
				m_CharUIListener.gameObject.SetActiveRecursively(false);
				m_NarrativeUIListener.gameObject.SetActiveRecursively(false);
				m_TitleUIListener.gameObject.SetActiveRecursively(true);
				m_TitleUIListener.Init();
                ChangeBGM(null);
				break;
			case UI_STATE.StageSelect:
                ChangeBGM("selectAmbience");
				m_MainFrame.SetActiveRecursively(true);
				m_CharUIListener.gameObject.SetActiveRecursively(false);
				m_NarrativeUIListener.gameObject.SetActiveRecursively(false);
				m_TitleUIListener.gameObject.SetActiveRecursively(false);
				m_StageUIListener.gameObject.SetActiveRecursively(true);
				m_StageUIListener.Init();
				m_CashInfoUIListener.m_Owner = m_StageUIListener;

				// 이벤트 날짜체크 - 일일 초기 보상지급 날짜 체크
				if ( m_IsStart == false )
				{
					int todayDateInt = System.DateTime.Now.Year * 10000 + System.DateTime.Now.Month * 100 + System.DateTime.Now.Day;
					if( todayDateInt >= m_EventDate_Start && todayDateInt <= m_EventDate_End )
					{
						if( todayDateInt > UserStatus.DailyEventDate )
						{
							UserStatus.DailyEventDate = todayDateInt;
							UserStatus.DailyEventCount++;
							// The count cycles from 1 to 7: a count of 7 increments to 8 and wraps
							// back to 1.
							UserStatus.DailyEventCount = UserStatus.DailyEventCount <= 7 ? UserStatus.DailyEventCount : 1;
							PopupUIManager.CreateDailyBonusUIListener(m_StageUIListener);
						}
					}
				}
				// Set after the daily check, so the check and the Title start happen only once per
				// process.
				m_IsStart = true;
				break;
			case UI_STATE.CharacterSelect:
				m_MainFrame.SetActiveRecursively(true);
				m_StageUIListener.gameObject.SetActiveRecursively(false);
				m_NarrativeUIListener.gameObject.SetActiveRecursively(false);
				m_TitleUIListener.gameObject.SetActiveRecursively(false);
				m_CharUIListener.gameObject.SetActiveRecursively(true);
				m_CharUIListener.m_State = CharUIState.Select;
				m_CharUIListener.Init();
				m_CharUIListener.SetState( CharUIState.Select );
				m_CashInfoUIListener.m_Owner = m_CharUIListener;
				break;
			case UI_STATE.Narrative:
                ChangeBGM("bgm_cut_scene");
				m_MainFrame.SetActiveRecursively(false);
				m_StageUIListener.gameObject.SetActiveRecursively(false);
				m_CharUIListener.gameObject.SetActiveRecursively(false);
				m_TitleUIListener.gameObject.SetActiveRecursively(false);
				m_NarrativeUIListener.gameObject.SetActiveRecursively(true);
				m_NarrativeUIListener.Init();
				break;

			
		}
		// Recorded even for states with no case above; the key-value store is saved on every
		// change.
		m_State = state;
		KeyValueManager.Save();
	}

    public void ChangeBGM(string resource)
    {
		UnityEngine.Debug.Log ("Change BGM");
		// Returns early while no clip is available, so nothing is stopped or played until the
		// bundle has loaded.
		AudioClip tClip = GetBGM(resource);
		
		if( tClip == null )
		{	
			return;	
		}
		
		// 선택된 클립이 다를경우 교체한다.
		if( m_BGMAudioSource.clip != tClip )
		{
			m_BGMAudioSource.clip = tClip;	
		}
		
		// With BGM off, the clip may still be swapped but nothing is played or stopped; with BGM
		// on, Play is called even when the same clip is already playing.
		if ( Preference.IsBGMOn == true )
        {
			if ( resource == null )
            {
                m_BGMAudioSource.Stop();
            }
            else
            {
                m_BGMAudioSource.Play();
            }
		}
    }

    public AudioClip GetBGM(string resource)
    {
		// Each call made while the bundle is null starts another loader; that call still gets null
		// because the loader yields on its download before it sets bgmBundle.
		if( GameConstants.bgmBundle == null ) 
		{
			StartCoroutine(wwwBGMLoader());
		}
		
		if( GameConstants.bgmBundle != null )
		{
			return GameConstants.bgmBundle.Load(resource) as AudioClip;
		}
		else
		{
			return null;
		}
    }
	
	public IEnumerator wwwBGMLoader() 
	{
		Debug.Log("BGM Loader");
	    
		// Only the GooglePlay market loads a bundle; for other markets bgmBundle stays null and
		// GetBGM returns null.
		if ( GameConstants.MarketType == AndroidMarketType.GooglePlay ) // 구글 마켓일 경우
		{
			
			string obbPath = GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath());
			WWW www		   = WWW.LoadFromCacheOrDownload("jar:file://" + obbPath + "!/BGM.unity3d", 0);
			Debug.Log("jar:file://" + obbPath + "!/BGM.unity3d");
			
			yield return www;
			
			if(www.error == null)
			{
				GameConstants.bgmBundle = www.assetBundle;
				Debug.Log("BGM Loaded");
			}
			
			Debug.Log("www error : "+www.error);
		}
	}
	
	
	// SFX를 플레이합니다.
    public void PlaySFX(string resource, ulong time = 0)
    {
		if (Preference.IsSFXOn == true)
		{
			string sfxPath = string.Format("Sound/SFX/MetaUI/{0}", resource);
			AudioClip clip = (AudioClip)Resources.Load(sfxPath, typeof(AudioClip));
			if (clip == null)
				return;
			
			for (int i = 0; i < m_SFXAudioSource.Length; ++i)
			{
				if (m_SFXAudioSource[i].isPlaying == false)
				{
					m_SFXAudioSource[i].clip = clip;
					// time is passed to AudioSource.Play as its delay argument.
					m_SFXAudioSource[i].Play(time);
					break;
				}
			}
		}
    }
	
	public void CreateEpisodeSelect()
	{
		// Does nothing while the character UI waits on the tutorial, or in any state other than
		// character or stage select.
		if ( m_CharUIListener.m_WaitingTutorial == false )
		{	
			switch(m_State)
			{
			case UI_STATE.CharacterSelect:
				PopupUIManager.CreateEpisodeSelect(m_CharUIListener);
				break;
			case UI_STATE.StageSelect:
				PopupUIManager.CreateEpisodeSelect(m_StageUIListener);
				break;
			}
		}
	}

    public LCEventListenerC GetCurrentListener()
    {
        // Only the two select states have a listener; Title and Narrative return null.
        switch (m_State)
        {
            case UI_STATE.CharacterSelect:
                return m_CharUIListener;
            case UI_STATE.StageSelect:
                return m_StageUIListener;
        }
        return null;
    }
}
