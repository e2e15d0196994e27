/*
 * Runs the title screen. InitListener starts the blinking tap-to-start prompt, Init sets textures
 * and toggle icons from saved preferences and region, and OnEvent routes button IDs to handlers.
 * Toggle handlers flip a Preference flag and then redraw the matching icon, and the BGM redraw
 * also starts or stops music. GameConstants.Location decides which link button is hidden and what
 * the shared GameCenter button opens. Update watches for the back key to offer quitting and for
 * finished keyboard input to store a nickname.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Text;
using System.IO;

public class TitleUIListener : LCEventListenerC
{
	/// <summary>
	/// Values are cast straight from eventID, so the member order must match the IDs the buttons
	/// send.
	/// </summary>
	enum Btn_ID
	{
		TapToStart,
		OpenOption,
		
		BGM,
		SFX,
		Language,
		Info,
		
		GameCenter,
		GameCenterRank,
		Achievement,
		ICloud,
		
		KakaoLink,
		Facebook,
	}
	
	enum Effect_ID
	{
		TitleEffect,
	}
	
	/// <summary>
	/// Alpha endpoints for the prompt's fade, from clear white to opaque white.
	/// </summary>
	Color StartColor = new Color(1f,1f,1f,0f);
	Color EndColor = new Color(1f,1f,1f,1f);
	
	public UIController m_Controller;
	public LCButtonC m_BtnTapToStart;
	public LCButtonC m_BtnUseGameCenter;
	
	public LCButtonC m_BtnKakaoLink;
	public LCButtonC m_BtnFaceBook;
	public LCEffectorC m_EffectMainTitle;
	public LCEffectorC m_EffectOption;
	public LCEffectorC m_EffectBGM;
	public LCEffectorC m_EffectSFX;
	public LCEffectorC m_EffectLanguage;
	public LCEffectorC m_EffectInfo;
	public LCEffectorC m_EffectOptionBG;
	public LCEffectorC m_EffectAchievment;
	public LCEffectorC m_EffectRank;
	public LCEffectorC m_EffectICloud;
	public LCEffectorC m_EffectGameCenterBG;
	public Renderer m_ICloudOnOff;
	public bool m_IsOnOff_bgm = true;
	public bool m_IsOnOff_sfx = true;
	public Renderer m_BGMOnOff;
	public Renderer m_SFXOnOff;
	public Renderer m_ChangeLanguage;
	public Renderer m_AgeLimit;
	/// <summary>
	/// Decide which direction the next toggle animates each panel.
	/// </summary>
	bool m_IsOptionOpen = false;
	bool m_IsGameCenterOpen = false;
	
	TouchScreenKeyboard m_Keyboard;
	
	public bool m_IsKakaoEvent;
	#region - UIListener -
	public override string InitListener ()
	{
		m_InputEnable = true;
		
		// Blinks with a 1 s half-period; the returned string names this listener.
		StartCoroutine("Co_TapToStart", 1f);
		return "Title";
	}
	#endregion
		
	public void Init()
	{
		//Load Language Texture
		string lanPath = string.Format("Textures/GUI/ui_title_{0}", UserStatus.Language.ToString());
		// The path is built from the language enum's name, so each language value needs a matching
		// texture.
		m_ChangeLanguage.material.mainTexture = Resources.Load(lanPath, typeof(Texture)) as Texture;
		
		//__________Initialze Main Effect_________
		m_EffectMainTitle.m_Transfom.localScale = Vector3.zero;
		m_Controller.PlaySFX("SFX_UI_TITLE", GlobalVariables.AudioSec);
		m_EffectMainTitle.StartEffectAll();
		
		if(UserStatus.Language!=LanguageType.Ko_KR)
			m_AgeLimit.enabled = false;
		
		// The tap prompt stays hidden until Co_TapToStart shows it after its delay.
		m_BtnTapToStart.gameObject.active = false;
		
		//Always DataUpdate
		UpdateBGMIcon();
		UpdateSFXIcon();
		UpdateICloudIcon();
		SetGameCenterButton();
		
		
		//Language off
		m_EffectLanguage.collider.enabled = false;
		m_EffectLanguage.renderer.enabled = false;
		
		// KR hides m_BtnKakaoLink; other regions hide m_BtnFaceBook.
		if(GameConstants.Location == LocationType.KR)
		{
			m_BtnKakaoLink.m_MeshRenderer.enabled = false;
			m_BtnKakaoLink.m_BoxCollider.enabled = false;
		}
		else
		{
			m_BtnFaceBook.m_MeshRenderer.enabled = false;
			m_BtnFaceBook.m_BoxCollider.enabled = false;
		}
	}
	
	#region - Button Event -
	public override void OnEvent (int eventID, TouchEventType eventType)
	{
		//CLICK
		if(eventType == TouchEventType.TouchEnd_MouseUp)
		{
			switch((Btn_ID)eventID)
			{
				case Btn_ID.TapToStart:
				{
					TapToStart();
					break;
				}
				case Btn_ID.BGM:
				{	
					ClickBGM();					
					break;
				}
				case Btn_ID.SFX:
				{
					ClickSFX();					
					break;
				}
				case Btn_ID.OpenOption:
				{
					OpenOption();
					break;
				}
				case Btn_ID.Info:
				{					
					ClickInfo();
					break;
				}
				case Btn_ID.Language:
				{
					ClickLanguage();
					break;
				}
				case Btn_ID.GameCenter:
				{
					// The same button leads to a different target depending on region, matching
					// the texture set by SetGameCenterButton.
					if(GameConstants.Location == LocationType.KR)
						ConnectKakaoLink();
					else
						ConnectFacebook();
					break;
				}
				case Btn_ID.Achievement:
				{
					ConnectAchievement();
					break;
				}
				case Btn_ID.GameCenterRank:
				{
					ConnectRank();
					break;
				}
				case Btn_ID.ICloud:
				{
					ClickICloud();					
					break;
				}
			}			
			//UI Button Click SFX
			m_Controller.PlaySFX("SFX_UI_BUTTON", 0);
		}
		//TOUCH
		else if(eventType == TouchEventType.Down_And_Up)
		{
			switch((Btn_ID)eventID)
			{
				case Btn_ID.KakaoLink:
				{
					ConnectKakaoLink();
					break;
				}
				case Btn_ID.Facebook:
				{
					ConnectFacebook();
					break;
				}
			}
		}
	}
	
	public override void OnEffectEnd (int eventID)
	{
		switch((Effect_ID)eventID)
		{
			case Effect_ID.TitleEffect:
			{
				// When the title animation ends, this restarts the blinking prompt and switches to
				// the title BGM.
				StartCoroutine("Co_TapToStart", 1f);
				UIController.Instance.ChangeBGM("title_06");
				break;
			}
		}
	}
	#endregion
	
	#region - KakaoLink -
	public void ConnectFacebook()
	{
		// Opens a fixed external page in the system browser.
		Application.OpenURL("https://social.example/pages/studio/100000000000");
	}
	
	void ConnectKakaoLink()
	{
		// In KR the reward runs only when m_IsKakaoEvent is set; other regions open an external
		// page.
		if(GameConstants.Location == LocationType.KR)
		{
			int titleId = KeyChain.StringKeyToIntKey("TEXT_KAKAOTALK_INVITE_TITLE");
			int descId = KeyChain.StringKeyToIntKey("TEXT_KAKAOTALK_INVITE_DESC");
			
			string invitationTitle = TextDB.FindText(titleId);
			string invitationDesc = TextDB.FindText(descId);
			
			//m_IsKakaoEvent==보상가능여부
			if(m_IsKakaoEvent)
			{
				StartCoroutine("Co_KakaoReward");
			}

		}
		else
		{
			Application.OpenURL("http://publisher.example/top");	
		}
	}
	
	IEnumerator Co_KakaoReward()
	{
		yield return new WaitForSeconds(1);
		//----------------- One time reward check --------------------
		int today = DateTime.Now.Year*10000 + DateTime.Now.Month*100 + DateTime.Now.Day;
		
		Debug.Log(UserStatus.KakaoEventDate + "   " + today);
		if(today > UserStatus.KakaoEventDate)
		{
			UserStatus.KakaoEventDate = today;
			Debug.Log(UserStatus.KakaoEventDate + "   " + today);
			Data_EventReward eventReward = DataDB.FindEventReward(KeyChain.StringKeyToIntKey("EVENT_KAKAO"), 1);
			//여기서 보상창 팝업!!!!!!!!!!!!!!!!!!
			PopupUIManager.CreateRewardUIListener(this, EventRewardType.Kakao, eventReward.Reward_Coin, eventReward.Reward_Crystal);
		}	
	}
	
	public void ConnectAchievement()
	{
		GameCenterManager.ShowAchievementUI();
	}
	
	public void ConnectRank()
	{
		GameCenterManager.ShowLeaderboardUI(null);
	}
	
	public void ClickICloud()
	{
		// Flip first, then redraw from the new value.
		Preference.IsICloudOn = !Preference.IsICloudOn;
		UpdateICloudIcon();
	}
	
	public void ClickBGM()
	{
		Preference.IsBGMOn = !Preference.IsBGMOn;
		UpdateBGMIcon();
	}
	
	void UpdateICloudIcon()
	{
		// The off state loads the texture with the "_no" suffix.
		string resourcePath = "Textures/GUI/ui_title_icloud";
		if(Preference.IsICloudOn==false)
		{
			resourcePath += "_no";
		}
		m_ICloudOnOff.material.mainTexture = Resources.Load(resourcePath, typeof(Texture)) as Texture;
	}
	
	public void SetGameCenterButton()
	{
		string resourcePath;
		if(GameConstants.Location == LocationType.KR)
			resourcePath = "Textures/GUI/ui_title_kakao";
		else
			resourcePath = "Textures/GUI/ui_title_facebook";

		m_BtnUseGameCenter.m_MeshRenderer.material.mainTexture = (Texture)Resources.Load(resourcePath);
	}
	
	void UpdateBGMIcon()
	{
		string resourcePath = "Textures/GUI/ui_title_bgm";
		if(Preference.IsBGMOn == false)
		{
			m_Controller.m_BGMAudioSource.Stop();
			resourcePath += "_no";
		}
		else
		{
			m_Controller.m_BGMAudioSource.Play();
		}
		m_BGMOnOff.material.mainTexture = Resources.Load(resourcePath, typeof(Texture)) as Texture;
	}
	
	public void ClickSFX()
	{
		Preference.IsSFXOn = !Preference.IsSFXOn;
		UpdateSFXIcon();
	}
	
	void UpdateSFXIcon()
	{
		string resourcePath = "Textures/GUI/ui_title_sfx";
		if(Preference.IsSFXOn == false)
		{
			resourcePath += "_no";
		}
		m_SFXOnOff.material.mainTexture = Resources.Load(resourcePath, typeof(Texture)) as Texture;
	}
	
	public void ClickInfo()
	{
		// Stops the blinking prompt while the credits popup is open.
		StopCoroutine("Co_TapToStart");
		PopupUIManager.CreateCredits(this);
	}
	
	public void ClickLanguage()
	{
		//Always refresh Language Texture
		int languageCount = 3;
		if(UserStatus.Language < (LanguageType)(languageCount-1))
		{
			UserStatus.Language++;
		}
		else
		{
			UserStatus.Language = LanguageType.En_US;
		}
		
		string lanPath = string.Format("Textures/GUI/ui_title_{0}", UserStatus.Language.ToString());
		m_ChangeLanguage.material.mainTexture = Resources.Load(lanPath, typeof(Texture)) as Texture;
		
		KeyValueManager.Save ();
	}
		
	public void OpenOption()
	{
		// Stopping every effect first lets the next animation start cleanly. Opening plays effect
		// 0, closing plays effect 1, and m_EffectOption plays 0 both ways.
		m_EffectOptionBG.StopEffect();
		m_EffectInfo.StopEffect();
		m_EffectLanguage.StopEffect();
		m_EffectOption.StopEffect();
		m_EffectSFX.StopEffect();
		m_EffectBGM.StopEffect();
		
		if(m_IsOptionOpen == false)
		{
			m_EffectOptionBG.renderer.enabled = true;			
			m_EffectOptionBG.StartEffect(0);
			m_EffectOptionBG.StartEffect(1);			
			m_EffectBGM.StartEffect(0);
			m_EffectInfo.StartEffect(0);
			m_EffectLanguage.StartEffect(0);
			m_EffectSFX.StartEffect(0);			
			m_EffectOption.StartEffect(0);
			m_IsOptionOpen = true;
		}
		else
		{
			m_EffectOptionBG.renderer.enabled = false;
			m_EffectBGM.StartEffect(1);
			m_EffectInfo.StartEffect(1);
			m_EffectLanguage.StartEffect(1);
			m_EffectSFX.StartEffect(1);
			m_EffectOption.StartEffect(0);
			m_IsOptionOpen = false;
		}
	}
	
	public void OpenGameCenter()
	{
		// Same toggle pattern as OpenOption, for the achievement and rank panel.
		m_EffectGameCenterBG.StopEffect();
		m_EffectAchievment.StopEffect();
		m_EffectRank.StopEffect();
		
		if(m_IsGameCenterOpen == false)
		{
			m_EffectGameCenterBG.renderer.enabled = true;
			m_EffectGameCenterBG.StartEffect(0);
			m_EffectGameCenterBG.StartEffect(1);
			m_EffectAchievment.StartEffect(0);
			m_EffectRank.StartEffect(0);
			m_IsGameCenterOpen = true;
		}
		else
		{
			m_EffectGameCenterBG.renderer.enabled = false;
			m_EffectAchievment.StartEffect(1);
			m_EffectRank.StartEffect(1);
			m_IsGameCenterOpen = false;
		}
	}
	#endregion
	
	void Update()
	{
		if(m_Keyboard!=null && m_Keyboard.done)
		{
			// The ASCII round trip replaces any non-ASCII character with '?'. Clearing m_Keyboard
			// afterwards saves the entry only once.
			UserStatus.LCRankingNickname = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(m_Keyboard.text));
			KeyValueManager.Save();
			m_Keyboard = null;
		}
		//BackKey
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("escape!!");
			AndroidDialog dial = AndroidDialog.Create("Alien VS People", "Quit?");
			dial.addEventListener("complete",OnDialogClose);
		}
	}
	
	void OnDialogClose(CEvent e)
	{
	   ( e.dispatcher as AndroidDialog).removeEventListener("complete",OnDialogClose);
		switch((AndroidDialogResult)((int)e.data))
		{
		case AndroidDialogResult.YES:
			Application.Quit();
			break;
		case AndroidDialogResult.NO:
			Debug.Log("No button pressed");
			break;
		}
	}
	
	#region - TapToStart-
	public void TapToStart()
	{
		m_Controller.ChangeUI(UI_STATE.StageSelect);
	}
	
	IEnumerator Co_TapToStart(float time)
	{
		yield return new WaitForSeconds(1);
		m_BtnTapToStart.gameObject.active = true;
		
		float deltaTime=0f;
		while(true)
		{
			deltaTime += Time.deltaTime;
			// With time 1, elapsed 0.3 gives alpha 0.3, 1.5 gives 0.5 and 2 gives 0; the loop runs
			// until the coroutine is stopped.
			float lerp = Mathf.PingPong(deltaTime, time) / time;
			Color c = Color.Lerp(StartColor, EndColor, lerp);
			m_BtnTapToStart.m_MeshRenderer.material.color = c;
			yield return null;
		}
	}
	#endregion
}
