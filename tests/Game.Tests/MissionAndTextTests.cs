using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionAndTextTests
{
	// MissionManager as a start leaves it: the tables in, a mission record loaded.
	static void LoadMissions(MissionStorage storage)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Start.NewDataFolder());
		FreshGame.LoadTables();
		MissionManager.Init();
		MissionManager.OnKeyValueLoaded(storage);
	}

	// Kills count per enemy within a battle and add up over battles (on top of the saved totals);
	// the hundred-kill mission clears in the battle that reaches the total, stays cleared, and the
	// save gets the totals and the cleared mission.
	[Fact]
	public void KillsAccumulateOverBattlesUntilTheMissionClears()
	{
		int rabbit = KeyChain.StringKeyToIntKey("ENEMY_TEST_A");
		int crow = KeyChain.StringKeyToIntKey("ENEMY_TEST_B");
		int rootPuller = KeyChain.StringKeyToIntKey("MISSION_ROOT_PULLER");
		MissionStorage saved = MissionStorage.Create(KeyValueVersion.Version1);
		saved.AccumulatedData.KillCountList.Add(rabbit, 60);
		LoadMissions(saved);

		MissionManager.OnStartGame();
		MissionManager.AddKillCount(rabbit, 20);
		MissionManager.AddKillCount(rabbit, 5);
		MissionManager.AddKillCount(crow, 10);
		MissionManager.OnEndGame(false, 30f);
		Assert.False(MissionManager.MissionList[rootPuller].Status.IsCleared);

		MissionManager.OnStartGame();
		MissionManager.AddKillCount(crow, 5);
		MissionManager.OnEndGame(false, 30f);
		Assert.True(MissionManager.MissionList[rootPuller].Status.IsCleared);

		MissionManager.OnStartGame();
		MissionManager.OnEndGame(false, 30f);
		Assert.True(MissionManager.MissionList[rootPuller].Status.IsCleared);

		MissionStorage toSave = MissionStorage.Create(KeyValueVersion.Version1);
		MissionManager.OnKeyValueSaved(toSave);
		Assert.Equal(85, toSave.AccumulatedData.KillCountList[rabbit]);
		Assert.Equal(15, toSave.AccumulatedData.KillCountList[crow]);
		Assert.True(toSave.MissionStatusList[rootPuller].IsCleared);
	}

	// The mixed-team mission needs three of its four objectives: a failed optional one (a man on the
	// team) is allowed, a failed required one (a melee fighter, or the stage clear) is not.
	[Fact]
	public void AMissionNeedsItsCountOfObjectivesAndEveryRequiredOne()
	{
		int mixedTeam = KeyChain.StringKeyToIntKey("MISSION_MIXED_TEAM");
		List<int> keptTeam = UserStatus.SelectedPlayerCharacters;
		int keptStage = GlobalVariables.StageID;
		try
		{
			LoadMissions(MissionStorage.Create(KeyValueVersion.Version1));
			GlobalVariables.StageID = KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_ROAD");

			// Clear, man, ranged: three, but no melee fighter.
			UserStatus.SelectedPlayerCharacters = new List<int> { KeyChain.PC_Scientist, KeyChain.PC_FlowerShop };
			MissionManager.OnStartGame();
			MissionManager.OnEndGame(true, 30f);
			Assert.False(MissionManager.MissionList[mixedTeam].Status.IsCleared);

			// Man, ranged, melee: three, but the stage is lost.
			UserStatus.SelectedPlayerCharacters = new List<int> { KeyChain.PC_Scientist, KeyChain.PC_Bladegirl };
			MissionManager.OnStartGame();
			MissionManager.OnEndGame(false, 30f);
			Assert.False(MissionManager.MissionList[mixedTeam].Status.IsCleared);

			// Clear, ranged, melee: three, with no man.
			UserStatus.SelectedPlayerCharacters = new List<int> { KeyChain.PC_FlowerShop, KeyChain.PC_Bladegirl };
			MissionManager.OnStartGame();
			MissionManager.OnEndGame(true, 30f);
			Assert.True(MissionManager.MissionList[mixedTeam].Status.IsCleared);
		}
		finally
		{
			UserStatus.SelectedPlayerCharacters = keptTeam;
			GlobalVariables.StageID = keptStage;
		}
	}

	// A text line wraps at its width between words, cuts a word longer than a line, keeps the
	// text's own breaks and counts the lines; Japanese breaks anywhere. Text reads back unwrapped.
	[Fact]
	public void ATextLineWrapsAtItsWidth()
	{
		LCTextLineC line = PlayerLoop.Build(new string[] { "Tip: LCTextLineC" }, false)[0].GetComponent<LCTextLineC>();
		line.m_FontLanguage = FONTLANGUAGE.ENGLISH;
		line.m_LineWidth = 9;
		line.Text = "the quick brown fox\nunbelievably long";
		Assert.Equal("the quick\nbrown fox\nunbelieva\nbly long", line.m_TextObj.text);
		Assert.Equal(4, line.m_LineCount);
		Assert.Equal("the quick brown fox\nunbelievably long", line.Text);

		line.m_FontLanguage = FONTLANGUAGE.JAPANESE;
		line.m_LineWidth = 3;
		line.Text = "あいうえお";
		Assert.Equal("あいう\nえお", line.m_TextObj.text);
		Assert.Equal(2, line.m_LineCount);
	}
}
