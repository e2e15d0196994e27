/*
 * Runs the stage result screen. Init picks a victory, finished or defeat layout, loads the
 * matching title texture and background mesh, and starts one result coroutine. That coroutine runs
 * the counters through Co_SetNumber, Co_Time and Co_SetPercent, each stepped once per fixed
 * update, with lengths from CalcSetNumberDurationTime. Co_SetPercent drives SetStarRating, which
 * colours the stars and starts crystal fly effects; OnEffectEnd adds bonus crystals when effects
 * report their end. Buttons stay hidden until the coroutine reveals them, and OnEvent then turns
 * button presses into scene loads. Init must run first because every path reads m_Owner.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ResultGUIListener : LCEventListenerC
{
	/// <summary>
	/// OnEvent casts the incoming eventID straight to this enum, so these numbers are the event ids
	/// the buttons report.
	/// </summary>
	private enum BTN_ID
	{
		GoToMain = 0,
		Retry = 1,
		Next = 2,
		GameCenter = 3,
	}
	
	/// <summary>
	/// OnEffectEnd casts its eventID to this enum; only Crystal and TeamMission have handling, and
	/// Clear falls through with no action.
	/// </summary>
	private enum EFFECT_ID
	{
		Clear = 0,
		Crystal = 1,
		TeamMission = 2,
	}
	
	/// <summary>
	/// Set in Init and read by every other method here, so those methods need Init to have run
	/// first.
	/// </summary>
	private GameManager m_Owner = null;
	
	private int m_TimeBonusMultiplier = 10;
	
	/// <summary>
	/// Stays -1 unless Co_Victory finds a next stage in the profile DB. A value of -1 makes the
	/// Next button do nothing, and GoToMain then falls back to the current stage.
	/// </summary>
	private int NextStageID = -1;
	
	private StageInfoType m_CurStageType = StageInfoType.Normal;
	/// <summary>
	/// Both come from the stage info. The type picks the counter layout and animation; the target
	/// is a time in seconds or a kill count, depending on that type.
	/// </summary>
	private StageResultCinematicType m_CurrentResultCinematic;
	private int m_CurrentResultCinematicTarget;
	
	/// <summary>
	/// Count stands for "Init not called yet"; OnEvent compares this against Defeat.
	/// </summary>
	private STAGE_RESULT_TYPE m_ResultType = STAGE_RESULT_TYPE.Count;
	
	public RankingUIController m_RankingController;
	public LCEffectorC m_EffectResultTitle;
	public LCEffectorC m_EffectResultInfo;
	public LCEffectorC m_EffectResultStar;
	public LCEffectorC m_EffectStarBG;
	public LCEffectorC m_EffectPerfect;
	public LCEffectorC m_EffectTimeBous;
	public LCEffectorC m_EffectDoubled;
	
	public LCEffectorExC m_EffectCrystal_1;
	public LCEffectorExC m_EffectCrystal_2;
	public LCEffectorExC m_EffectCrystal_3;
		
	public MeshRenderer m_ResultTitle;
	
	public MeshRenderer m_ImgCrystal;
	public MeshRenderer m_ImgCrystalLine;
	public MeshRenderer m_ImgMoney;
	public MeshRenderer m_ImgMoneyLine;
	public MeshRenderer m_ImgTimeBonus;
	
	/// <summary>
	/// One flag per star tier. true means that tier's crystal can still be won. Init_RatingReward
	/// clears flags for tiers already earned, and SetStarRating only starts a crystal effect for
	/// tiers still set.
	/// </summary>
	private bool[] m_IsRatingCrystal = {true,true,true};
	public MeshRenderer m_ImgStar_1;
	public MeshRenderer m_ImgStar_2;
	public MeshRenderer m_ImgStar_3;
	
	public MeshRenderer m_ImgGetCrystal_1;
	public MeshRenderer m_ImgGetCrystal_2;
	public MeshRenderer m_ImgGetCrystal_3;	
	
	public ParticleSystem m_Particle_1;
	public ParticleSystem m_Particle_2;
	public ParticleSystem m_Particle_3;
		
	public MeshFilter m_ResultBG;
	public LCTextC m_TxtBonus;
	public LCTextC m_TxtCrystal;
	public LCTextC m_TxtMoney;
	
	public LCTextC m_TxtSavedTime;
	public LCTextC m_TxtSavedTimeValue;
	public LCTextC m_TxtRating;
	public LCTextC m_TxtRatingText;
	public LCTextLineC m_TxtTip;
	
	public LCButtonC m_BtnGotoMain;
	public LCButtonC m_BtnRetry;
	public LCButtonC m_BtnNext;
	public Transform m_TxtBoxSavedTime;
	public GameObject m_Doubled;
    
    public TeamMission m_TeamMission;

	/// <summary>
	/// Sets tip line spacing, line width and font per language. Any language not listed leaves the
	/// tip layout unchanged and the font set to MAX.
	/// </summary>
	public void SetLanguage()
	{
		FONTLANGUAGE font = FONTLANGUAGE.MAX;
		switch(UserStatus.Language)
		{
		case LanguageType.En_US:
			m_TxtTip.m_LineSpace = 1f;
			m_TxtTip.m_LineWidth = 20;
			font = FONTLANGUAGE.ENGLISH;
			break;
		case LanguageType.Ko_KR:
			m_TxtTip.m_LineSpace = 1.3f;
			m_TxtTip.m_LineWidth = 14;
			font = FONTLANGUAGE.KOREAN;
			break;
		case LanguageType.Ja_JP:
			m_TxtTip.m_LineSpace = 0.9f;
			m_TxtTip.m_LineWidth = 11;
			font = FONTLANGUAGE.JAPANESE;
			break;
		}
		
		m_TxtTip.Text						 = m_TxtTip.Text;
		m_TxtTip.m_FontLanguage = font;
	}
	
	/// <summary>
	/// Only a full press-and-release (Down_And_Up) acts; other touch phases are ignored.
	/// </summary>
	public override void OnEvent(int eventID, TouchEventType eventType)
	{
		if( eventType == TouchEventType.Down_And_Up )
		{
			switch( (BTN_ID)eventID )
			{
			case BTN_ID.GoToMain :
                // On the first clear of this stage (ClearCount == 1, and not a defeat), the
                // remembered last stage moves to the next stage when one is known, otherwise to
                // the current one.
                if (m_ResultType != STAGE_RESULT_TYPE.Defeat && UserStatus.GetStageStatus(GlobalVariables.StageID).ClearCount == 1)
                {
                    UserStatus.LastStageID = (NextStageID >= 0) ? NextStageID : GlobalVariables.StageID;
				}
                Application.LoadLevel("LoadingScene");
				break;
			case BTN_ID.Retry :
                    // Reloads the play scene; GlobalVariables.StageID is unchanged, so the same
                    // stage restarts.
                    Application.LoadLevel("TestScene");
				break;
            case BTN_ID.Next:
                // NextStageID is only set after a victory, so on Finished or Defeat results this
                // button does nothing.
                if (NextStageID >= 0)
                {
                    GlobalVariables.StageID = NextStageID;
                    UserStatus.LastStageID = NextStageID;
                    Application.LoadLevel("TestScene");
                }				
				break;
			case BTN_ID.GameCenter :
				Profile_Stage sProfile = ProfileDB.FindStageProfile(m_Owner.Data.ID);
				
				// A stage with no ranking category (empty string) opens no leaderboard.
				if(sProfile != null && sProfile.GameCenterRankingCategory.Length > 0)
				{
					GameCenterManager.ShowLeaderboardUI(sProfile.GameCenterRankingCategory);
				}
				break;
			}
		}
	}
	
	public override void OnEffectEnd( int eventID )
	{
		switch((EFFECT_ID)eventID)
		{
		// The crystal is earned first, and then the counter runs from the old total to the new
		// one. Example: a bonus of 5 bringing Crystal to 30 counts 25→30 over 5/100 = 0.05 s.
		case EFFECT_ID.Crystal:
			int ratingCrystal	= GameConstants.RatingBonusCrystal;
			m_Owner.EarnCrystal( ratingCrystal );		
			
			float duration		= CalcSetNumberDurationTime(m_Owner.Crystal - ratingCrystal, m_Owner.Crystal);
			
			StartCoroutine(Co_SetNumber(m_TxtCrystal, m_Owner.Crystal - ratingCrystal, m_Owner.Crystal, duration, ""));
			break;
		// Same counter step as Crystal, but it also marks the team mission cleared for this stage
		// and saves, so the bonus is not offered again on later victories.
		case EFFECT_ID.TeamMission:
			ratingCrystal	= GameConstants.MissionBonusCrystal;
			m_Owner.EarnCrystal( ratingCrystal );		
			
			duration		= CalcSetNumberDurationTime(m_Owner.Crystal - ratingCrystal, m_Owner.Crystal);
			
			StartCoroutine(Co_SetNumber(m_TxtCrystal, m_Owner.Crystal - ratingCrystal, m_Owner.Crystal, duration, ""));
			
			StageStatus teamMissionStatus = UserStatus.GetStageStatus(m_Owner.Data.ID);
			teamMissionStatus.IsTeamMissionCleared = true;
			
			KeyValueManager.Save();
			
			break;
		}
	}
    
	/// <summary>
	/// Entry point for the result screen. Every step after this one reads m_Owner, so it is
	/// assigned before the layout methods run.
	/// </summary>
	public void Init(STAGE_RESULT_TYPE eType, GameManager owner)
	{		
		SetLanguage();	
        // The slower time scale stretches every WaitForSeconds and Time.deltaTime-based wait
        // below, making each one last about 11% longer in real time.
        Time.timeScale = 0.9f;
		
		m_TimeBonusMultiplier	= owner.Data.SavedTimeRewardMultiplier;		
		m_Owner					= owner;
		m_ResultType			= eType;
		
		// The doubled badge and its effect show only while the player holds at least one coin
		// doubler item.
		if(UserStatus.GetGameItemCount(KeyChain.ITEM_Coin_Doubler) > 0)
		{
			m_Doubled.SetActiveRecursively(true);
			m_EffectDoubled.StartEffectAll();
		}
		else
		{
			m_Doubled.SetActiveRecursively(false);
		}
		
		switch (eType)
		{
		case STAGE_RESULT_TYPE.Victory:
			InitUIForVictory();
			break;
		case STAGE_RESULT_TYPE.Finished:
			InitUIForFinish();
			break;
		case STAGE_RESULT_TYPE.Defeat:
			InitUIForDefeat();
			break;
		}
		
		// Runs after the layout method has started its coroutine. That is early enough because the
		// flags set here are only read after several yields, in SetStarRating.
		Init_RatingReward(eType);			
	}
	
	/// <summary>
	/// Hides the ranking and all buttons; Co_Victory reveals Go To Main and Retry later. The info
	/// and star panels are placed at their first effect's start value so StartEffectAll animates
	/// them in from there. A zero scale keeps the perfect, star background and time bonus effects
	/// invisible until they are played.
	/// </summary>
	private void InitUIForVictory()
	{
		m_ResultTitle.material.mainTexture 	= Resources.Load("Textures/GUI/ui_result_victory", typeof(Texture)) as Texture;
		m_RankingController.gameObject.SetActiveRecursively(false);
		
		m_BtnGotoMain.gameObject.SetActiveRecursively(false);
		m_BtnRetry.gameObject.SetActiveRecursively(false);
		m_BtnNext.gameObject.SetActiveRecursively(false);
		
		m_EffectResultInfo.m_Transfom.localPosition			= m_EffectResultInfo.EffectTypes[0].m_StartValue;
		m_EffectResultStar.m_Transfom.localPosition			= m_EffectResultStar.EffectTypes[0].m_StartValue;
		m_EffectStarBG.m_Transfom.localScale				= Vector3.zero;
		m_EffectPerfect.m_Transfom.localScale				= Vector3.zero;
		m_EffectTimeBous.m_Transfom.localScale				= Vector3.zero;
		
		m_ResultBG.mesh										= Resources.Load("Meshes/ui_result_bg_0", typeof(Mesh)) as Mesh;
		// _Colored at 0 draws the stars uncoloured; SetStarRating raises it toward 1 as the rating
		// counts up.
		m_ImgStar_1.material.SetFloat("_Colored", 0);
		m_ImgStar_2.material.SetFloat("_Colored", 0);
		m_ImgStar_3.material.SetFloat("_Colored", 0);
		
		m_CurrentResultCinematic = m_Owner.GetGUIManager.m_StageInfo.StageResultCinematicType;
		m_CurrentResultCinematicTarget = m_Owner.GetGUIManager.m_StageInfo.StageResultCinematicTarget;
		
		m_TxtBonus.Text = "";
		m_TxtCrystal.Text = "0";
		m_TxtMoney.Text = "0";
		
		// Writes the starting placeholders that Co_Victory later counts over. The text box moves
		// right for shorter labels such as KILL or DEATH.
		switch(m_CurrentResultCinematic)
		{
		case StageResultCinematicType.Victory_SavedTime:
			m_TxtBoxSavedTime.localPosition = new Vector3(-145, -137, 0);
			m_TxtSavedTime.m_Transform.localPosition = new Vector3(-215, -131, 0);
			m_TxtSavedTime.Text = "CLEAR TIME";
			// Shows the stage's standard time as the target, for example StandardTime 125 gives
			// "00:00 / 02:05".
			m_TxtSavedTimeValue.Text = "00:00" + " / " + GetTimifiedString(m_Owner.Data.StandardTime);
			m_TxtRatingText.Text = "Rating";
			m_TxtRating.Text = "0%";
			break;
		case StageResultCinematicType.Victory_BeforeTimeCount:
			m_TxtBoxSavedTime.localPosition = new Vector3(-145, -137, 0);
			m_TxtSavedTime.m_Transform.localPosition = new Vector3(-215, -131, 0);
			m_TxtSavedTime.Text = "TIME";
			m_TxtSavedTimeValue.Text = "00:00" + " / " + GetTimifiedString(m_CurrentResultCinematicTarget);
			m_TxtRatingText.Text = "Rating";
			m_TxtRating.Text = "0%";
			break;
		case StageResultCinematicType.Victory_ReachKillCount:
			m_TxtBoxSavedTime.localPosition = new Vector3(-77, -137, 0);
			m_TxtSavedTime.m_Transform.localPosition = new Vector3(-150, -131, 0);
			m_TxtSavedTime.Text = "KILL";
			m_TxtSavedTimeValue.Text = "0" + " / " + m_CurrentResultCinematicTarget;
			m_TxtRatingText.Text = "Rating";
			m_TxtRating.Text = "0%";
			break;
		case StageResultCinematicType.Victory_DeathPanelty:
			m_TxtBoxSavedTime.localPosition = new Vector3(35, -137, 0);
			m_TxtSavedTime.m_Transform.localPosition = new Vector3(-70, -131, 0);
			m_TxtSavedTime.Text = "DEATH";
			m_TxtSavedTimeValue.Text = "0";
			m_TxtRatingText.Text = "Rating";
			m_TxtRating.Text = "0%";
			break;
		default:
			m_TxtBoxSavedTime.localPosition = new Vector3(-145, -137, 0);
			m_TxtSavedTime.m_Transform.localPosition = new Vector3(-215, -131, 0);
			m_TxtSavedTime.Text = "CLEAR TIME";
			m_TxtSavedTimeValue.Text = "00:00";
			m_TxtRatingText.Text = "Rating";
			m_TxtRating.Text = "0%";
			break;			
		}
		
		// Started by name, so it can also be stopped by name.
		StartCoroutine("Co_Victory");
	}
	
	/// <summary>
	/// Works out which rating crystals were already won from the best rating so far. Any cleared
	/// stage has tier 1 taken; 80–99 also takes tier 2; 100 or more takes all three. Example:
	/// HighRating 85 gives {false, false, true}, so only the third crystal can still be earned.
	/// </summary>
	private void Init_RatingReward(STAGE_RESULT_TYPE eType)
	{
		StageStatus status = UserStatus.GetStageStatus(m_Owner.Data.ID);
		if(status.IsCleared)
		{
			if(status.HighRating < 80)
			{
				m_IsRatingCrystal[0] = false;
			}
			else if(status.HighRating < 100)
			{
				m_IsRatingCrystal[0] = false;
				m_IsRatingCrystal[1] = false;						
			}
			else if(status.HighRating >= 100)
			{
				m_IsRatingCrystal[0] = false;
				m_IsRatingCrystal[1] = false;
				m_IsRatingCrystal[2] = false;
			}
		}
		
		// Only a victory shows crystal icons, and only for tiers still winnable; Finished and
		// Defeat hide all three.
		switch(eType)
		{
		case STAGE_RESULT_TYPE.Victory:
			m_ImgGetCrystal_1.material.SetFloat("_Colored", 0);
			m_ImgGetCrystal_1.enabled = m_IsRatingCrystal[0];
			m_ImgGetCrystal_2.material.SetFloat("_Colored", 0);
			m_ImgGetCrystal_2.enabled = m_IsRatingCrystal[1];
			m_ImgGetCrystal_3.material.SetFloat("_Colored", 0);
			m_ImgGetCrystal_3.enabled = m_IsRatingCrystal[2];
			break;
		case STAGE_RESULT_TYPE.Finished:
			m_ImgGetCrystal_1.enabled = false;
			m_ImgGetCrystal_2.enabled = false;
			m_ImgGetCrystal_3.enabled = false;
			break;
		case STAGE_RESULT_TYPE.Defeat:
			m_ImgGetCrystal_1.enabled = false;
			m_ImgGetCrystal_2.enabled = false;
			m_ImgGetCrystal_3.enabled = false;
			break;
		}	
	}
	
	/// <summary>
	/// Only the false case does anything; passing true leaves the team mission panel as it is.
	/// </summary>
	private void TeamMissionEnabled (bool enabled)
	{
		if (!enabled)
		{
			m_TeamMission.AllDisable();
		}		
	}
	
	/// <summary>
	/// Rounds to the nearest second before splitting, and minutes are not capped. Example: 125.6 →
	/// 126 → "02:06"; 3700 → "61:40".
	/// </summary>
	private string GetTimifiedString (float seconds)
	{
		int intSecond = Mathf.RoundToInt(seconds);		
		int min = intSecond / 60;
		int sec = intSecond % 60;
		
		return string.Format("{0:00}:{1:00}", min, sec);
	}
	
	/// <summary>
	/// Unlike victory and defeat, this layout leaves the ranking controller active; Co_Finished
	/// fills it. The background moves up 65 units to fit the shorter panel mesh.
	/// </summary>
	private void InitUIForFinish()
	{		
		m_ResultTitle.material.mainTexture 	= Resources.Load("Textures/GUI/ui_result_finished", typeof(Texture)) as Texture;
		m_ResultBG.mesh										= Resources.Load("Meshes/ui_result_bg_1", typeof(Mesh)) as Mesh;
		m_ResultBG.transform.localPosition 					= new Vector3(0, 65.0f, 0);		
		
		m_BtnGotoMain.gameObject.SetActiveRecursively(false);
		m_BtnRetry.gameObject.SetActiveRecursively(false);
		m_BtnNext.gameObject.SetActiveRecursively(false);
		
		m_EffectResultInfo.m_Transfom.localPosition			= m_EffectResultInfo.EffectTypes[0].m_StartValue;
		m_EffectResultStar.m_Transfom.localPosition			= m_EffectResultStar.EffectTypes[0].m_StartValue;
		m_EffectStarBG.m_Transfom.localScale				= Vector3.zero;
		m_EffectPerfect.m_Transfom.localScale				= Vector3.zero;
		m_EffectTimeBous.m_Transfom.localScale				= Vector3.zero;

		m_CurStageType = m_Owner.GetGUIManager.m_StageInfo.StageInfoType;
		m_CurrentResultCinematic = m_Owner.GetGUIManager.m_StageInfo.StageResultCinematicType;
		m_CurrentResultCinematicTarget = m_Owner.GetGUIManager.m_StageInfo.StageResultCinematicTarget;

		ShowStar(false);
		
		TeamMissionEnabled(false);
		
		m_TxtBonus.Text = "";		
		m_TxtCrystal.Text = "0";
		m_TxtMoney.Text = "0";
		
		switch(m_CurrentResultCinematic)
		{
		// Wave-count stages take the round label from the text DB; any other cinematic type gets a
		// fixed "ROUND".
		case StageResultCinematicType.Finish_WaveCount:		
			m_TxtSavedTime.Text =  TextDB.FindText(KeyChain.TEXT_UI_Round);
			m_TxtSavedTimeValue.Text = "0";
			m_TxtRatingText.Text = "";
			m_TxtRating.Text = "";	
			break;
		default:
			m_TxtSavedTime.Text = "ROUND";
			m_TxtSavedTimeValue.Text = "0";
			m_TxtRatingText.Text = "";
			m_TxtRating.Text = "";	
			break;
		}
				
		StartCoroutine("Co_Finished");
	}
	
	/// <summary>
	/// Clears all stat texts, since a defeat shows only the title, the crystal and money counts and
	/// a tip. Stars and team mission are hidden.
	/// </summary>
	private void InitUIForDefeat()
	{
		m_ResultTitle.material.mainTexture 	= Resources.Load("Textures/GUI/ui_result_defeat", typeof(Texture)) as Texture;
		m_ResultBG.mesh										= Resources.Load("Meshes/ui_result_bg_1", typeof(Mesh)) as Mesh;
		
		m_EffectStarBG.m_Transfom.localScale				= Vector3.zero;
		m_EffectPerfect.m_Transfom.localScale				= Vector3.zero;
		m_EffectTimeBous.m_Transfom.localScale				= Vector3.zero;
		
		m_RankingController.gameObject.SetActiveRecursively(false);
		m_BtnGotoMain.gameObject.SetActiveRecursively(false);
		m_BtnRetry.gameObject.SetActiveRecursively(false);
		m_BtnNext.gameObject.SetActiveRecursively(false);
		
		m_TxtSavedTime.Text = "";
		m_TxtSavedTimeValue.Text = "";			
		m_TxtRating.Text = "";
		m_TxtRatingText.Text = "";
		
		ShowStar(false);
		
		TeamMissionEnabled(false);
						
		StartCoroutine("Co_Defeat");
	}
	
	
	/// <summary>
	/// Counts crystal and money, then the score, then reveals two buttons and notifies the owner.
	/// scoreText stays empty unless the cinematic is Finish_WaveCount.
	/// </summary>
	private IEnumerator Co_Finished()
	{		
		string scoreText	= "";
		int score 			= m_Owner.Score;
		int crystal 		= m_Owner.Crystal;
		int money			= m_Owner.Money;
		
        switch(m_CurrentResultCinematic)
		{
           case StageResultCinematicType.Finish_WaveCount:
              scoreText = TextDB.FindText(KeyChain.TEXT_UI_Round);
              break;
        }

		m_TxtSavedTime.Text = scoreText;
		
		m_EffectResultInfo.StartEffectAll();
		yield return new WaitForSeconds(0.1f);
		
		m_EffectResultStar.StartEffectAll();
		yield return new WaitForSeconds(0.2f);
		
		// The ranking list is filled after the info and star panels have started animating in.
		m_RankingController.Init(m_Owner.profile);
		
		float duration 		= CalcSetNumberDurationTime(0, crystal);
		StartCoroutine(Co_SetNumber(m_TxtCrystal, 0, crystal, duration, ""));
		
		duration			= CalcSetNumberDurationTime(0, money);
		StartCoroutine(Co_SetNumber(m_TxtMoney, 0, money, duration, ""));
		
		// The wait uses the money duration only. The crystal counter runs in parallel and may
		// still be moving if it is longer.
		yield return new WaitForSeconds(0.2f + duration);
				
		// The score counts as a clock only when the label text is exactly "TIME"; otherwise it
		// counts as a plain number.
		if(scoreText.Equals("TIME"))
		{
			duration 	= CalcSetNumberDurationTime(0, score);
			
			StartCoroutine(Co_Time(m_TxtSavedTimeValue, score, duration, ""));
		}	
		else
		{
			duration		= CalcSetNumberDurationTime(0, score);
			StartCoroutine(Co_SetNumber(m_TxtSavedTimeValue, 0, score, duration, ""));
						
		}
			
		yield return new WaitForSeconds(0.2f + duration);
		
		// The Next button stays hidden here, so Go To Main and Retry are spread 80 units apart
		// each way to sit as a pair.
		Vector3 pos	= m_BtnGotoMain.m_Transform.localPosition;
		pos.x		-= 80;
		m_BtnGotoMain.m_Transform.localPosition = pos;
		
		pos			= m_BtnRetry.m_Transform.localPosition;
		pos.x		+= 80;
		m_BtnRetry.m_Transform.localPosition = pos;
		
		m_BtnRetry.m_Transform.localPosition = pos;		
		
		m_BtnGotoMain.gameObject.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(0.05f);
		
		m_BtnRetry.gameObject.SetActiveRecursively(true);
		
		
		// The owner is told the result animation is over only after both buttons are active.
		m_Owner.OnResultEffectEnd();
		EndGame_SendFlurry();
		yield return null;
	}
	
	/// <summary>
	/// Fades the title in, shows a random tip, starts the counters and shows the buttons at once,
	/// without waiting for the counters to finish.
	/// </summary>
	private IEnumerator Co_Defeat()
	{
		int crystal 		= m_Owner.Crystal;
		int money			= m_Owner.Money;
		
		m_ResultTitle.enabled = true;
		m_EffectResultTitle.StartEffect(1);
		
		Color startColor	= new Color(1, 1, 1, 0);
		Color endColor		= new Color(1, 1, 1, 1);
		
		float deltaTime 	= 0;

		// deltaTime * 2 reaches 1 after 0.5 s of scaled time; Color.Lerp clamps t, so an overshoot
		// on the last frame still ends at full alpha.
		while(deltaTime < 0.5f)
		{
			deltaTime 	+= Time.deltaTime;
			Color c		= Color.Lerp(startColor, endColor, deltaTime * 2);
			
			m_ResultTitle.material.color = c;
			
			yield return null;
		}

		// Draws an index into the defeat tip group for this stage.
		int index = SimpleRNG.RandomRange (0, ProfileDB.FindTipsProfileList (m_Owner.Data.DefeatTipGroupID).Count);

		int i = 0;
		// Walks the dictionary values in enumeration order until it reaches the drawn index. If no
		// value matches, the tip text stays unchanged.
		foreach (Profile_Tips tip in ProfileDB.FindTipsProfileList (m_Owner.Data.DefeatTipGroupID).Values) {
			if (i == index) {
				m_TxtTip.Text = TextDB.FindText (tip.TextID);
				break;
			}
			i++;
		}
		
		float duration 		= CalcSetNumberDurationTime(0, crystal);
		StartCoroutine(Co_SetNumber(m_TxtCrystal, 0, crystal, duration, ""));
		
		duration			= CalcSetNumberDurationTime(0, money);
		StartCoroutine(Co_SetNumber(m_TxtMoney, 0, money, duration, ""));

		Vector3 pos	 = m_BtnGotoMain.m_Transform.localPosition;
		pos.x		-= 80;
		m_BtnGotoMain.m_Transform.localPosition = pos;
		
		pos			= m_BtnRetry.m_Transform.localPosition;
		pos.x		+= 80;
		m_BtnRetry.m_Transform.localPosition = pos;
		
		// Sends an analytics design event naming the failed stage.
		GA.API.Design.NewEvent("Stage:Failed:" + KeyChain.IntKeyToStringKey(m_Owner.Data.ID));
		
		m_Owner.OnResultEffectEnd();
		
		m_BtnGotoMain.gameObject.SetActiveRecursively(true);
		m_BtnRetry.gameObject.SetActiveRecursively(true);		
		
	}
	
	/// <summary>
	/// Sets up the team mission panel, runs the panels in, counts crystal and money, then the
	/// cinematic stat, then the rating with its stars. It then waits for the team mission result,
	/// picks the next stage and reveals the buttons.
	/// </summary>
	private IEnumerator Co_Victory()
	{
		// EndTime is floored to whole seconds; the default branch below only counts time when this
		// is above 0.
		int savedTime 		= Mathf.FloorToInt(m_Owner.EndTime);
		int crystal	 		= m_Owner.Crystal;
		int money			= m_Owner.Money;
		int addTimeBonus 	= 10;
		float duration		= 0f;
		
		int score			= m_Owner.Score;
		float rating		= m_Owner.StarRating;
		
		StageStatus status = UserStatus.GetStageStatus(GlobalVariables.StageID);
		// The first tutorial stage hides the time texts and the whole team mission panel.
		if(GlobalVariables.StageID == KeyChain.STAGE_EP1_TUTORIAL_1)
		{
			m_TxtSavedTimeValue.m_MeshRenderer.enabled = false;
			m_TxtSavedTime.m_MeshRenderer.enabled = false;
			
			m_TeamMission.AllDisable();
		}
		else
		{
			// An uncleared mission shows its members in their initial state; a cleared one shows
			// them as already done.
			if (!status.IsTeamMissionCleared)
			{
                m_TeamMission.ResultTeamInit(DataDB.FindStageData(GlobalVariables.StageID).MissionMember);
			}
			else
			{
                m_TeamMission.ResultTeamMission_Cleared(DataDB.FindStageData(GlobalVariables.StageID).MissionMember);
			}
		}
		
		m_EffectResultInfo.StartEffectAll();
		yield return new WaitForSeconds(0.1f);
		
		m_EffectResultStar.StartEffectAll();
		yield return new WaitForSeconds(0.2f);

		duration			= CalcSetNumberDurationTime(0, crystal);
		StartCoroutine(Co_SetNumber(m_TxtCrystal, 0, crystal, duration, ""));
		
		duration			= CalcSetNumberDurationTime(0, money);
		StartCoroutine(Co_SetNumber(m_TxtMoney, 0, money, duration, ""));
		
		yield return new WaitForSeconds(0.2f + duration);		
		
		// BeforeTimeCount and the default case wait for their clock before the rating starts.
		// ReachKillCount and DeathPanelty do not wait, so their count overlaps the rating.
		switch(m_CurrentResultCinematic)
		{
		case StageResultCinematicType.Victory_BeforeTimeCount:
			duration		= CalcSetNumberDurationTime(0, score);
			StartCoroutine(Co_Time(m_TxtSavedTimeValue, score, duration, " / " + GetTimifiedString(m_CurrentResultCinematicTarget)));			
			
			yield return new WaitForSeconds(0.2f + duration);
			break;
		case StageResultCinematicType.Victory_ReachKillCount:
			duration		= CalcSetNumberDurationTime(0, score);
			StartCoroutine(Co_SetNumber(m_TxtSavedTimeValue, 0, score, duration, " / " + m_CurrentResultCinematicTarget.ToString()));
			break;
		case StageResultCinematicType.Victory_DeathPanelty:
			// The score is negated for display, and the duration uses its absolute value. Example:
			// score -3 gives a duration of 0.03 s and counts 0→3.
			duration		= CalcSetNumberDurationTime(0, Mathf.Abs(score));
			StartCoroutine(Co_SetNumber(m_TxtSavedTimeValue, 0, -score, duration, ""));
			break;
		default:
			// With no saved time the "00:00 / target" placeholder stays as written in
			// InitUIForVictory.
			if(savedTime > 0)
			{
				duration	= CalcSetNumberDurationTime(0, savedTime);
				StartCoroutine(Co_Time(m_TxtSavedTimeValue, savedTime, duration, " / " + GetTimifiedString(m_Owner.Data.StandardTime)));
				yield return new WaitForSeconds(0.2f + duration);
			}
			break;			
		}		
		
		// The rating counts for 1 s and the star fill follows it; the 1.1 s wait leaves a short
		// pause after it ends.
		StartCoroutine(Co_SetPercent(m_TxtRating, rating, 1.0f));
		yield return new WaitForSeconds(0.0f + 1.1f);
		
		// A rating of 100 or more plays the perfect and star background effects.
		if(rating >= 100)
		{
			m_EffectPerfect.StartEffectAll();
			m_EffectStarBG.StartEffectAll();
			
			yield return new WaitForSeconds(0.2f);
		}
		
		
		Profile_Stage stage = ProfileDB.FindStageProfile(GlobalVariables.StageID);

		// The mission check runs only while the mission is uncleared and its panel is enabled.
		if(!status.IsTeamMissionCleared && m_TeamMission.m_IsEnabled)
		{			
            m_TeamMission.TeamMissionCheck(UserStatus.SelectedPlayerCharacters.ToArray());
		}
		
		// The buttons stay hidden until m_TeamMission sets m_ResultEnd to true.
		while(m_TeamMission.m_ResultEnd == false)
		{
			yield return null;
		}		
		
        // NextStageID is set only outside the G-Star build and only if the next ID names a known
        // stage profile; otherwise Next stays inert.
        if (!GameConstants.UseGStarBuild && ProfileDB.StageProfile.ContainsKey(stage.NextStageID))
        {
            NextStageID = stage.NextStageID;
		}

		Vector3 pos	= m_BtnGotoMain.m_Transform.localPosition;
		pos.x		-= 80;
		m_BtnGotoMain.m_Transform.localPosition = pos;
		
		pos			= m_BtnRetry.m_Transform.localPosition;
		pos.x		+= 80;
		m_BtnRetry.m_Transform.localPosition = pos;
		
		yield return new WaitForSeconds(0.05f);
		
		m_BtnGotoMain.gameObject.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(0.05f);
		
		m_BtnRetry.gameObject.SetActiveRecursively(true);
		
		m_Owner.OnResultEffectEnd();
		EndGame_SendFlurry();
		yield return null;
	}
	
	/// <summary>
	/// Counts a mm:ss display up from 0 to endTime, once per fixed update. addTime is chosen so the
	/// count reaches endTime in duration seconds when GameConstants.FixedTimeStep equals
	/// Time.fixedDeltaTime. Example: endTime 90, duration 0.9, step 0.02 gives 2 seconds per step
	/// over 45 steps. With duration 0 the loop is skipped and only the final value is written.
	/// </summary>
	private IEnumerator Co_Time(LCTextC text, float endTime, float duration, string stringToConcat = "")
	{
		
		float clearTime	= 0f;
		float addTime 	= (endTime * GameConstants.FixedTimeStep) / duration;
		
		float time = 0;
		while(duration > time)
		{			
			// Displays the value before adding the step, so the first frame shows 00:00.
			int intSecond = (int)clearTime;
			int min = intSecond / 60;
			int sec = intSecond - min * 60;
			
			text.Text = String.Format("{0:00}:{1:00}", min, sec) + stringToConcat;			
			time += Time.fixedDeltaTime;
			clearTime += addTime;
			
			yield return new WaitForFixedUpdate();
		}
		
		// Writes the exact end time after the loop, truncated to whole seconds, so the last text
		// does not depend on rounding in the stepping.
		int intSecond2 = (int)endTime;
		int min2 = intSecond2 / 60;
		int sec2 = intSecond2 - min2 * 60;
		
		text.Text = String.Format("{0:00}:{1:00}", min2, sec2) + stringToConcat;			
	}
	
	/// <summary>
	/// Counts text from start to end in the same per-fixed-update steps as Co_Time. Example: 0→50
	/// over 0.5 s at step 0.02 adds 2 per step for 25 steps. A zero duration, which
	/// CalcSetNumberDurationTime returns when end is not above start, writes "0" without counting.
	/// </summary>
	private IEnumerator Co_SetNumber(LCTextC text, int start, int end, float duration, string stringToConcat = "")
	{
		if(duration == 0)
		{
			text.Text = "0";
			yield return null;
		}
		else
		{
			float startNum	= (float)start;
			float endNum	= (float)end;
			float addNum 	= ( (endNum - startNum) * GameConstants.FixedTimeStep) / duration;
			
			float time 		= 0;
			 
			while(duration > time)
			{
				time		+= Time.fixedDeltaTime;
				// The "#" format rounds to a whole number and prints nothing for zero, so a count
				// starting at 0 shows only the suffix on its first frame.
				text.Text 	= String.Format("{0:#}", startNum) + stringToConcat;
				startNum 	+= addNum;
				
				yield return new WaitForFixedUpdate();
			}
			
			text.Text = String.Format("{0:#}", endNum) + stringToConcat;			
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Counts a percentage from 0 to end like Co_SetNumber. Each step also passes the current value
	/// and the final one to SetStarRating so the stars fill while the number rises. The final call
	/// with (end, end) leaves the stars in their finished state.
	/// </summary>
	private IEnumerator Co_SetPercent(LCTextC text, float end, float duration)
	{
		if(duration == 0)
		{
			text.Text = "0%";
			yield return null;
		}
		else
		{
			float startNum	= 0;
			float endNum	= end;
			float addNum 	= ( (endNum - startNum) * GameConstants.FixedTimeStep) / duration;
			
			float time 		= 0;
			
			while(duration > time)
			{				
				time	+= Time.fixedDeltaTime;
				text.Text = String.Format("{0:0}%", startNum);
				
				SetStarRating(startNum, endNum);
				
				startNum += addNum;
				
				yield return new WaitForFixedUpdate();
			}
			
			text.Text = String.Format("{0:0}%", endNum);
			SetStarRating(endNum, endNum);			
		}
		
		yield return null;
	}	
	
	/// <summary>
	/// Gives 1 s per 100 units of increase, capped at 1 s, and 0 when there is no increase.
	/// Examples: 0→35 gives 0.35; 0→250 gives 1; 10→5 gives 0.
	/// </summary>
	public float CalcSetNumberDurationTime(float start, float end)
	{		
		float diff = end - start;
		
		if(diff <= 0)
		{
			return 0;
		}
		else if(diff > 100)
		{
			return 1;
		}
		
		return (diff / 100);
	}
	
	public void ShowStar(bool show)
	{
		m_ImgStar_1.enabled = show;
		m_ImgStar_2.enabled = show;
		m_ImgStar_3.enabled = show;		
	}

	/// <summary>
	/// The final rating decides how the fill is split. Up to 40 it fills one star to rating/end; up
	/// to 80 it uses two stars split at 40; above 80 it uses three stars split at 33 and 66.
	/// Example: end 70 and rating 55 give a full star 1 and star 2 at (55-40)/40 = 0.375.
	/// </summary>
	public void SetStarRating(float rating, float end)
	{

		if(end <= 40)
		{
			float r = (rating / end);		
			
			m_ImgStar_1.material.SetFloat("_Colored", r);
			m_ImgGetCrystal_1.material.SetFloat("_Colored", r);
			// In this branch r reaches 1 only when rating equals end, so crystal 1 starts at the
			// end of the count, for example at 30 when end is 30.
			if(r >= 1f && m_EffectCrystal_1 != null && m_IsRatingCrystal[0])
				StartCrystalEffect(m_EffectCrystal_1, m_Particle_1);		
		}
		else if(end <= 80)
		{
			if(rating <= 40)
			{
				float r1 = (rating) / 40;
				m_ImgStar_1.material.SetFloat("_Colored", r1);
				m_ImgGetCrystal_1.material.SetFloat("_Colored", r1);
			}
			else
			{
				float r1 = (rating - 40) / 40;
				m_ImgStar_1.material.SetFloat("_Colored", 1);
				m_ImgGetCrystal_1.material.SetFloat("_Colored", 1);
				m_ImgStar_2.material.SetFloat("_Colored", r1);
				m_ImgGetCrystal_2.material.SetFloat("_Colored", r1);				
				if(m_EffectCrystal_1 != null && m_IsRatingCrystal[0])
					StartCrystalEffect(m_EffectCrystal_1, m_Particle_1);
				// rating never exceeds end, which is at most 80, so r1 reaches 1 and starts
				// crystal 2 only when end is exactly 80.
				if(r1 >= 1f && m_IsRatingCrystal[1])
					StartCrystalEffect(m_EffectCrystal_2, m_Particle_2);
			}			
		}
		else
		{
			if(rating <= 33)
			{
				float r1 = (rating) / 33;
				m_ImgStar_1.material.SetFloat("_Colored", r1);
				m_ImgGetCrystal_1.material.SetFloat("_Colored", r1);
			}
			else if(rating <= 66)
			{
				float r1 = (rating - 33) / 33;
                if (m_EffectCrystal_1 != null && m_IsRatingCrystal[0])
					StartCrystalEffect(m_EffectCrystal_1, m_Particle_1);				
				m_ImgStar_1.material.SetFloat("_Colored", 1);
				m_ImgGetCrystal_1.material.SetFloat("_Colored", 1);				
				m_ImgStar_2.material.SetFloat("_Colored", r1);
				m_ImgGetCrystal_2.material.SetFloat("_Colored", r1);				
			}
			else
			{				
				float r1 = (rating - 66) / 33;
                if (m_EffectCrystal_2 != null && m_IsRatingCrystal[1])
					StartCrystalEffect(m_EffectCrystal_2, m_Particle_2);				
				m_ImgStar_1.material.SetFloat("_Colored", 1);
				m_ImgStar_2.material.SetFloat("_Colored", 1);			
				m_ImgStar_3.material.SetFloat("_Colored", r1);
				m_ImgGetCrystal_3.material.SetFloat("_Colored", r1);
				// r1 reaches 1 at rating 99, so crystal 3 starts only for a final rating of at
				// least 99; at 100, r1 is 34/33.
				if(r1 >= 1f && m_IsRatingCrystal[2])
					if(m_EffectCrystal_2 != null)
						StartCrystalEffect(m_EffectCrystal_3, m_Particle_3);
			}			
			
		}
	}
	
	/// <summary>
	/// Skipped while m_EffectStarted is true. Otherwise it aims the fly effect from its current
	/// world position to the crystal counter icon, then plays the effect and its particles.
	/// </summary>
	private void StartCrystalEffect(LCEffectorExC effect, ParticleSystem particle)
	{
		if(!effect.m_EffectStarted)			
		{
			effect.m_EffectTypes[0].m_StartValue = effect.m_Transfom.position;
			effect.m_EffectTypes[0].m_EndValue = m_ImgCrystal.transform.position;
			
			effect.StartEffect(0);
			particle.Play();									
		}
	}

	/// <summary>
	/// Called after both finished and victory results, so both report as a clear. ClearCount 1
	/// counts as a first clear; any other count is reported as a repeat.
	/// </summary>
	private void EndGame_SendFlurry()
	{
	    // 스테이지 플레이 횟수		
		StageStatus status = UserStatus.GetStageStatus (m_Owner.Data.ID);
		if (status.ClearCount == 1) {
			GA.API.Design.NewEvent("Stage:Clear:First:" + KeyChain.IntKeyToStringKey (status.StageID));
		} else {
			GA.API.Design.NewEvent("Stage:Clear:Repeat:" + KeyChain.IntKeyToStringKey (status.StageID));
		}
	}
		
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}	
	/// <summary>
	/// Grants the rating bonus in coins and crystals, skipping either currency the player has no
	/// item for, then saves.
	/// </summary>
	void OnRateClicked()
	{
		GameItem rateCoin = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
		if(rateCoin != null)
		{
			rateCoin.AddValue(GameItemAddReason.Obtain, GameConstants.RateBonus_Coin);
		}
		
		GameItem rateCrystal = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);
		if(rateCrystal != null)
		{
			rateCrystal.AddValue(GameItemAddReason.Obtain, GameConstants.RateBonus_Crystal);
		}		
		
		KeyValueManager.Save();		
	}
	
	void OnRemindMeClicked()
	{
	}
	
	void OnCancelClicked()
	{
	}
}
