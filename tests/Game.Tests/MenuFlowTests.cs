using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu jobs from the start: title, credits, daily bonus, episode and stage select, the story
/// stage, the tutorial start, team select, and what the save keeps across a restart.
/// </summary>
public class MenuFlowTests
{
	// The title's tap-to-start; the stage screen's GO and EPISODE buttons (BUTTON_ID).
	const string TapToStart = Start.TapToStart;
	const string OpenDailyBonus = "event DailyBonusUIListener 0; frames 60";
	const string ClaimDailyBonus = Start.ClaimDailyBonus;
	const string Go = "event StageUIListener -1";
	const string Episodes = "event StageUIListener -3";
	const string PlayStory = "frames 120; event NarrativePlayUIListener Next; frames 120; event NarrativePlayUIListener Next; frames 120; event NarrativePlayUIListener Next; frames 30";

	// A save after the opening story, with the stages' records and flags edited as given.
	static string SaveAfterStory(Func<string, string> edit)
	{
		string folder = Start.NewDataFolder();
		Start.Run(TapToStart + "; " + ClaimDailyBonus + "; " + Go + "; " + PlayStory, folder);
		Start.WriteSave(folder, edit(Start.ReadSave(folder)));
		return folder;
	}

	static string Stage(string xml, string stage, string record)
	{
		return Regex.Replace(xml, "<Item>" + stage + "\t[^<]*</Item>", "<Item>" + stage + "\t" + record + "</Item>");
	}

	static string Field(string xml, string name, string value)
	{
		return Regex.Replace(xml, "<" + name + ">[^<]*</" + name + ">", "<" + name + ">" + value + "</" + name + ">");
	}

	static int Today
	{
		get { return DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day; }
	}

	[Fact]
	public void TheFirstStartFetchesTheExpansionFileAndWritesANewSave()
	{
		string folder = Start.NewDataFolder();
		string output = Start.Run("frames 100; screen", folder);

		Assert.Contains("main expansion file fetched", output);
		Assert.Contains("\n  Title\n", output);
		// The cash bar stands in the main frame, which the title hides.
		Assert.DoesNotContain("CashInfo", output);
		Assert.DoesNotContain("Exception", output);
		Assert.True(File.Exists(Path.Combine(folder, "EncUserData.bytes")));
		Assert.Contains("\"paymentUUID\"", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));
	}

	[Fact]
	public void TheTitleKeepsTheSoundTogglesAnswersTheBackKeyAndStarts()
	{
		string folder = Start.NewDataFolder();
		string output = Start.Run("frames 100; event TitleUIListener BGM TouchEnd_MouseUp; event TitleUIListener SFX TouchEnd_MouseUp; "
			+ "key Escape; dialog NO; event TitleUIListener TapToStart TouchEnd_MouseUp; frames 30; screen", folder);

		Assert.Contains("AndroidDialog: Quit?", output);
		Assert.Contains("No button pressed", output);
		Assert.Contains("\n  StageSelect\n", output);
		Assert.Contains("m_TxtMoney \"99,999,999\"", output);
		string prefs = File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json"));
		Assert.Contains("\"IsBGMOn\":\"i:0\"", prefs);
		Assert.Contains("\"IsSFXOn\":\"i:0\"", prefs);

		// Yes quits the game.
		output = Start.Run("frames 100; key Escape; dialog YES; frames 1; screen", folder);
		Assert.DoesNotContain("\n  Title\n", output);
	}

	// A title button's release (LCButtonC.OnMouseUp) sends TouchEnd_MouseUp; the title's click
	// branch must act on it: the sound button turns the effects off and back on.
	[Fact]
	public void ATitleButtonsReleaseReachesTheTitlesClickBranch()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Start.NewDataFolder());
		List<GameObject> built = PlayerLoop.Build(new string[] { "Title: TitleUIListener", "SoundButton: LCButtonC" }, false);
		TitleUIListener title = built[0].GetComponent<TitleUIListener>();
		LCButtonC button = built[1].GetComponent<LCButtonC>();
		Type buttons = typeof(TitleUIListener).GetNestedType("Btn_ID", BindingFlags.NonPublic);
		button.m_MethodDeliver[0].m_EventListener = title;
		button.m_MethodDeliver[0].m_EventID = (int)Enum.Parse(buttons, "SFX");
		button.m_MethodDeliver[0].m_TouchEventType = TouchEventType.TouchEnd_MouseUp;
		bool sfxOn = Preference.IsSFXOn;

		button.OnMouseUp();
		Assert.Equal(!sfxOn, Preference.IsSFXOn);
		Assert.Equal(sfxOn ? "ui_title_sfx_no" : "ui_title_sfx", title.m_SFXOnOff.material.mainTexture.name);

		button.OnMouseUp();
		Assert.Equal(sfxOn, Preference.IsSFXOn);
	}

	[Fact]
	public void TheCreditsShowOneCellPerCreditsRowATapClearsTheirMissionAndTheyCloseToTheTitle()
	{
		string folder = Start.NewDataFolder();
		string output = Start.Run("frames 100; event TitleUIListener OpenOption TouchEnd_MouseUp; event TitleUIListener Info TouchEnd_MouseUp; frames 30; screen; "
			+ "event CreditCell#0 0; frames 300; event CreditUIListener 0; frames 5; screen", folder);

		string credits = output.Substring(output.IndexOf("CreditUI(Clone)"));
		Assert.Equal(4, Regex.Matches(credits.Substring(0, credits.IndexOf("DataInitializer")), "CreditItem\\(Clone\\)").Count);
		Assert.Contains("m_TxtName \"A. Director\"", credits);
		Assert.Contains("m_TxtPosition \"Sound\"", credits);
		Assert.Contains("\n  Title\n", credits.Substring(credits.IndexOf("DataInitializer")));
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("<Item>MISSION_CREDITS\tTrue\t", Start.ReadSave(folder, "EncMissionData.bytes"));
	}

	[Fact]
	public void TheDailyBonusIsPaidOnTheFirstStageSelectOfTheDayOnly()
	{
		string folder = Start.NewDataFolder();
		string output = Start.Run(TapToStart + "; " + OpenDailyBonus + "; screen", folder);

		Assert.Contains("m_TxtRewardType \"Daily bonus\"", output);
		Assert.Contains("m_TxtCoin \"+500\"", output);
		Assert.Contains("m_TxtMoney \"100,000,499\"", output);
		string save = Start.ReadSave(folder);
		Assert.Contains("<DailyEventDate>" + Today + "</DailyEventDate>", save);
		Assert.Contains("<DailyEventCount>1</DailyEventCount>", save);

		// The same day again: no popup, nothing paid.
		output = Start.Run(TapToStart + "; screen", folder);
		Assert.DoesNotContain("UI_Popup_DailyReward(Clone)", output);
		Assert.Contains("m_TxtMoney \"100,000,499\"", output);
	}

	[Theory]
	[InlineData(3, 4, "+2000", "+0")]
	[InlineData(7, 1, "+500", "+0")]
	public void TheDailyCounterStepsOnANewDayAndWrapsAfterSeven(int count, int next, string coin, string crystal)
	{
		string folder = Start.NewDataFolder();
		Start.Run("frames 100", folder);
		string save = Start.ReadSave(folder);
		save = Field(Field(save, "DailyEventDate", (Today - 1).ToString()), "DailyEventCount", count.ToString());
		Start.WriteSave(folder, save);

		string output = Start.Run(TapToStart + "; " + OpenDailyBonus + "; screen", folder);

		Assert.Contains("m_TxtCoin \"" + coin + "\"", output);
		Assert.Contains("m_TxtCrystal \"" + crystal + "\"", output);
		Assert.Contains("<DailyEventCount>" + next + "</DailyEventCount>", Start.ReadSave(folder));
	}

	[Fact]
	public void StageSelectOpensOnTheOpeningStoryAndTheLockedStagesAndEpisodeTwoCantBePressed()
	{
		// The third stage, locked, pressed as a button and touched; then the locked episode 2.
		string output = Start.Run(TapToStart + "; " + ClaimDailyBonus + "; event StageUIListener 2; touch began 652 411; touch ended 652 411; frames 5; screen; "
			+ Episodes + "; frames 30; event EpisodeItem#1 0; frames 5; screen");

		Assert.Contains("Button 2 of StageUIListener can't be pressed: the game switched it off", output);
		Assert.Contains("Button 0 of EpisodeItem#1 can't be pressed: the game switched it off", output);
		Assert.DoesNotContain("m_TxtStageName \"The Cornfield\"", output);
		Assert.Contains("m_TxtStageName \"Strange Lights\"", output);
		Assert.Contains("m_TxtEpisodeTitle \"Ep.1 Texas\"", output);
		string stages = output.Substring(output.IndexOf("\n  StageSelect\n"));
		Assert.Equal(5, Regex.Matches(stages.Substring(0, stages.IndexOf("m_NextBtn")), "UI_Btn_Stage\\(Clone\\)").Count);
		string episodes = output.Substring(output.IndexOf("UI_EpisodeSelect(Clone)"));
		// Episode 1 is open and tells its story; episode 2 shows only its requirement.
		Assert.Contains("m_TxtDesc \"Aliens land on a farm.\"", episodes);
		Assert.Matches("m_TxtDesc \"\"\n\\s+m_TextObj \"\"\n\\s+m_TxtName \"Ep.2 City\"", episodes);
		Assert.Contains("m_TxtEpisodeTitle \"Clear episode 1\"", episodes);
		Assert.DoesNotContain("m_TxtEpisodeTitle \"Ep.2 City\"", output);
	}

	[Fact]
	public void EpisodeTwoUnlocksOnceEpisodeOnesLastStageIsCleared()
	{
		string folder = SaveAfterStory(xml => Stage(xml, "STAGE_EP1_TEXAS_BARN", "1\t1\t900\t90\tFalse\tTrue"));

		string output = Start.Run(TapToStart + "; " + Episodes + "; frames 60; screen", folder);

		string episodes = output.Substring(output.IndexOf("UI_EpisodeSelect(Clone)"));
		Assert.Contains("m_TxtDesc \"The aliens reach the city.\"", episodes);
	}

	[Fact]
	public void TheStoryStagePlaysItsChaptersAndCountsAsCleared()
	{
		string folder = Start.NewDataFolder();
		string output = Start.Run(TapToStart + "; " + ClaimDailyBonus + "; " + Go + "; frames 120; screen; "
			+ "event NarrativePlayUIListener Next; frames 120; screen; event NarrativePlayUIListener Next; frames 120; "
			+ "event NarrativePlayUIListener Next; frames 30; screen", folder);

		Assert.Contains("\n  Narrative\n    m_NarrativeText \"A quiet night on the farm.\"", output);
		Assert.Contains("m_NarrativeText \"Lights fall from the sky.\"", output);
		Assert.DoesNotContain("CashInfo", output.Substring(0, output.LastIndexOf("DataInitializer")));
		// Back on stage select with the next stage chosen and scrolled to the grid's left; a drag of one
		// column brings the story's button back, and a touch on it chooses it again.
		Assert.Contains("m_TxtStageName \"Farm Lessons\"", output);
		Assert.Contains("m_TxtStageName \"Strange Lights\"", Start.Run(TapToStart + "; touch began 480 335; touch moved 594 335; "
			+ "touch ended 594 335; frames 60; touch began 80 411; touch ended 80 411; frames 5; screen", folder));
		Assert.Contains("CashInfo", output.Substring(output.LastIndexOf("DataInitializer")));
		string save = Start.ReadSave(folder);
		Assert.Contains("<Item>STAGE_EP1_OPENING_NARRATIVE\t1\t1\t0\t100\t", save);
		Assert.Contains("<LastStageID>STAGE_EP1_TEXAS_FARM_1</LastStageID>", save);
		Assert.Contains("<LastClearedStageID>STAGE_EP1_OPENING_NARRATIVE</LastClearedStageID>", save);
	}

	[Fact]
	public void TheTutorialStageStartsTheBattleWithItsForcedTeam()
	{
		string folder = SaveAfterStory(xml => xml);

		string output = Start.Run(TapToStart + "; " + Go + "; frames 5; screen", folder);

		Assert.Contains("  TriggerManager", output);
		Assert.DoesNotContain("\n  StageSelect\n", output.Substring(output.LastIndexOf("DataInitializer")));
		Assert.Contains("<SelectedPlayerCharacterList>\n\t\t<Item>PC_FARMER</Item>\n\t\t<Item>PC_FLOWERSHOP</Item>", Start.ReadSave(folder));
	}

	// Drags on the team screen, in the screen pixels of its recipe: the list at x 180 (its top cell
	// at y 470), the slots at y 320 and x 480, 630 and 780. A list cell is pressed, entered (its
	// button's MouseEnter) and dragged sideways to a slot; a slot's member to a point.
	static string FromList(int cell, int slotX)
	{
		return "touch began 180 470; event CharCell#" + cell + " CharacterBtn MouseEnter; touch moved 300 470; touch moved " + slotX + " 320; touch ended " + slotX + " 320; frames 10";
	}

	static string FromSlot(int slotX, int toX, int toY)
	{
		return "touch began " + slotX + " 320; touch moved " + toX + " " + toY + "; touch ended " + toX + " " + toY + "; frames 10";
	}

	[Fact]
	public void TeamSelectFillsTheSavedTeamTakesMembersByDragAndStartsTheBattle()
	{
		// The tutorial cleared: its forced team is the saved one, but the flower shop is not owned.
		// The list's cells are made in profile order: farmer 0, football 1, scientist 2.
		string folder = SaveAfterStory(xml => Field(Stage(xml, "STAGE_EP1_TEXAS_FARM_1", "1\t1\t500\t90\tFalse\tTrue"), "IsGambleTutorial", "False")
			.Replace("<SelectedPlayerCharacterList>\n\t\t<Item></Item>\n\t\t<Item></Item>", "<SelectedPlayerCharacterList>\n\t\t<Item>PC_FARMER</Item>\n\t\t<Item>PC_FLOWERSHOP</Item>"));

		string output = Start.Run(TapToStart + "; event StageUIListener 2; " + Go + "; frames 10; screen; "
			// The last member dragged off the slots goes back to its slot.
			+ FromSlot(480, 900, 600) + "; screen; "
			// Football into the empty slot 1; the scientist onto the farmer in slot 0, who goes back to the list.
			+ FromList(1, 630) + "; " + FromList(2, 480) + "; "
			// Slots 0 and 1 swap; the farmer, from the list, into slot 2; slot 1 (the scientist) dragged off.
			+ FromSlot(480, 630, 320) + "; " + FromList(0, 780) + "; " + FromSlot(630, 900, 600) + "; screen; "
			+ "event CharUIListener GoToPlay; frames 5; screen", folder);

		string[] screens = output.Split("\n  CharacterSelect\n");
		Assert.Equal(4, screens.Length);
		Assert.Contains("m_CharSlot0\n        m_BtnUnlock\n        UI_CharCell(Clone)", screens[1]);
		Assert.Contains("m_CharSlot1\n        m_BtnUnlock\n      m_CharSlot2", screens[1]);
		Assert.Contains("m_TextPCInfo0 \"Farmer\"", screens[1]);
		Assert.Contains("m_CharSlot0\n        m_BtnUnlock\n        UI_CharCell(Clone)", screens[2]);
		Assert.Contains("m_CharSlot1\n        m_BtnUnlock\n      m_CharSlot2", screens[3]);
		Assert.Contains("  TriggerManager", screens[3]);
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("<SelectedPlayerCharacterList>\n\t\t<Item>PC_FOOTBALL</Item>\n\t\t<Item>PC_FARMER</Item>\n\t\t<Item></Item>", Start.ReadSave(folder));
	}

	[Fact]
	public void AStageOpensWhenAStageLinkedToItIsClearedOrItStartsTheCurrentEpisode()
	{
		if (UserStatus.GetStageStatus(KeyChain.StringKeyToIntKey("STAGE_EP1_OPENING_NARRATIVE")) == null)
		{
			FreshGame.LoadTables();
			UserStatus.Init();
		}
		StageStatus story = UserStatus.GetStageStatus(KeyChain.StringKeyToIntKey("STAGE_EP1_OPENING_NARRATIVE"));
		StageStatus farm1 = UserStatus.GetStageStatus(KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_FARM_1"));
		StageStatus farm2 = UserStatus.GetStageStatus(KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_FARM_2"));
		StageStatus city1 = UserStatus.GetStageStatus(KeyChain.StringKeyToIntKey("STAGE_EP2_CITY_1"));
		int episode = UserStatus.LastEpisodeID;
		StageStatus[] stages = new StageStatus[] { story, farm1, farm2, city1 };
		StageStatus[] kept = Array.ConvertAll(stages, status => new StageStatus(status));
		foreach (StageStatus status in stages)
		{
			status.Init(new StageStatus(status.StageID));
		}
		try
		{
			UserStatus.LastEpisodeID = KeyChain.StringKeyToIntKey("EPISODE_1");
			Assert.Equal(StageState.Unlocked, story.State);
			Assert.Equal(StageState.Locked, farm1.State);
			Assert.Equal(StageState.Locked, city1.State);

			// Tried but not cleared opens nothing.
			story.TrialCount = 1;
			Assert.Equal(StageState.Locked, farm1.State);

			story.ClearCount = 1;
			Assert.Equal(StageState.Cleared, story.State);
			Assert.Equal(StageState.Unlocked, farm1.State);
			Assert.Equal(StageState.Locked, farm2.State);

			// The first stage of the episode being looked at is open.
			UserStatus.LastEpisodeID = KeyChain.StringKeyToIntKey("EPISODE_2");
			Assert.Equal(StageState.Unlocked, city1.State);
		}
		finally
		{
			for (int i = 0; i < stages.Length; i++)
			{
				stages[i].Init(kept[i]);
			}
			UserStatus.LastEpisodeID = episode;
		}
	}

	[Fact]
	public void ProgressSoundAndTheDayOfTheBonusSurviveARestart()
	{
		string folder = Start.NewDataFolder();
		Start.Run("frames 100; event TitleUIListener BGM TouchEnd_MouseUp; event TitleUIListener TapToStart TouchEnd_MouseUp; frames 30; "
			+ ClaimDailyBonus + "; " + Go + "; " + PlayStory, folder);

		string output = Start.Run(TapToStart + "; screen", folder);

		Assert.Contains("m_TxtMoney \"100,000,499\"", output);
		Assert.Contains("m_TxtStageName \"Farm Lessons\"", output);
		Assert.Contains("\"IsBGMOn\":\"i:0\"", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));
		Assert.Contains("<Item>STAGE_EP1_OPENING_NARRATIVE\t1\t1\t0\t100\t", Start.ReadSave(folder));
	}
}
