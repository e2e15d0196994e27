/*
 * Checks the save path on the static KeyValueManager storages, which each test saves first and
 * puts back at the end. The first test fills the progress and mission storages and runs the merged
 * serializers' Deserialize. Fresh merged serializers' Serialize then leave the manager with new
 * storage objects, which are compared field by field. The second test writes the storages with the
 * older serializers, once plain and once encrypted, and merges them with SaveDataMerger. It then
 * reads the merged result back the same way. Add and AddStage put items and stage records straight
 * into the current progress storage.
 */
using System;
using System.IO;
using Xunit;

public class SaveLoadTests
{
	// What the save files hold comes back as it went in: currency histories, a cleared stage, the
	// team, the daily-bonus date, the mission counters and a cleared mission.
	[Fact]
	public void ProgressAndMissionsComeBackFromTheSaveFiles()
	{
		// Each test points GAME_DATA_DIR at a new folder before any serializer runs, so the round
		// trip starts from an empty folder.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Start.NewDataFolder());
		FreshGame.LoadTables();
		// These storages are static and shared with other tests; the finally block restores them
		// whether or not an assert fails.
		ProgressStorage keptProgress = KeyValueManager.ProgressStorage;
		MissionStorage keptMissions = KeyValueManager.MissionStorage;
		try
		{
			int stage = KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_FARM_1");
			int mission = KeyChain.StringKeyToIntKey("MISSION_FIRST_STEPS");
			int enemy = KeyChain.StringKeyToIntKey("ENEMY_TEST");

			MergedLocalProgressSerializer progressWriter = new MergedLocalProgressSerializer();
			ProgressStorage progress = KeyValueManager.ProgressStorage;
			// 500 obtained plus 20 from promotion, less 70 consumed, gives Income 520 and Remain
			// 450, as checked below.
			GameItem coin = new GameItem(ProfileDB.FindGameItemProfile(KeyChain.CURRENCY_Coin));
			coin.AddValue(GameItemAddReason.Obtain, 500);
			coin.AddValue(GameItemAddReason.Promotion, 20);
			coin.SubValue(GameItemSubtractReason.Consume, 70);
			progress.GameItemList.Add(coin.ID, coin);
			StageStatus cleared = new StageStatus(stage);
			cleared.TrialCount = 3;
			cleared.ClearCount = 2;
			cleared.HighScore = 900;
			cleared.IsTeamMissionCleared = true;
			progress.StageProgressList.Add(stage, cleared);
			// The empty third slot is stored as -1 and must come back as -1.
			progress.SelectedPlayerCharacterList = new int[] { KeyChain.PC_Nurse, KeyChain.PC_Farmer, -1 };
			progress.LastStageID = "STAGE_EP1_TEXAS_FARM_1";
			progress.DailyEventDate = 20240102;
			progress.DailyEventCount = 3;
			progress.IsFirstStart = false;
			// Deserialize runs after the storage is filled, and the fresh Serialize calls below
			// come after it; the asserts check what survives between the two steps.
			progressWriter.Deserialize();

			MergedLocalMissionSerializer missionWriter = new MergedLocalMissionSerializer();
			MissionStorage missions = KeyValueManager.MissionStorage;
			missions.AccumulatedData.KillCountList.Add(enemy, 42);
			missions.AccumulatedData.TotalTagUseCount = 7;
			// The second and third constructor arguments come back below as IsCleared true and the
			// synced flag false.
			missions.MissionStatusList.Add(mission, new MissionStatus(mission, true, false));
			missionWriter.Deserialize();

			// After these calls the manager holds new storage objects rebuilt from what was
			// written, which is why progress and loaded must not be the same object.
			new MergedLocalProgressSerializer().Serialize();
			new MergedLocalMissionSerializer().Serialize();
			ProgressStorage loaded = KeyValueManager.ProgressStorage;
			MissionStorage loadedMissions = KeyValueManager.MissionStorage;

			Assert.NotSame(progress, loaded);
			GameItem loadedCoin = loaded.GameItemList[KeyChain.CURRENCY_Coin];
			Assert.Equal(450, loadedCoin.Remain);
			Assert.Equal(520, loadedCoin.Income);
			StageStatus loadedStage = loaded.StageProgressList[stage];
			Assert.Equal(new int[] { 3, 2, 900 }, new int[] { loadedStage.TrialCount, loadedStage.ClearCount, loadedStage.HighScore });
			Assert.True(loadedStage.IsTeamMissionCleared);
			Assert.Equal(new int[] { KeyChain.PC_Nurse, KeyChain.PC_Farmer, -1 }, loaded.SelectedPlayerCharacterList);
			Assert.Equal("STAGE_EP1_TEXAS_FARM_1", loaded.LastStageID);
			Assert.Equal(20240102, loaded.DailyEventDate);
			Assert.Equal(3, loaded.DailyEventCount);
			Assert.False(loaded.IsFirstStart);

			Assert.Equal(42, loadedMissions.AccumulatedData.KillCountList[enemy]);
			Assert.Equal(7, loadedMissions.AccumulatedData.TotalTagUseCount);
			Assert.True(loadedMissions.MissionStatusList[mission].IsCleared);
			Assert.False(loadedMissions.MissionStatusList[mission].IsGameCenterSynced);
		}
		finally
		{
			KeyValueManager.ProgressStorage = keptProgress;
			KeyValueManager.MissionStorage = keptMissions;
		}
	}

	// The old plain and encrypted files merge into the one merged file: currency histories add up,
	// character levels and flags keep the larger value, stage counts add up and scores keep the
	// higher one, the plain file's empty last stage gives way to the encrypted one's (with its
	// team); mission counters add up and a mission cleared in either file is cleared.
	[Fact]
	public void OldFilesMergeByTheirRules()
	{
		string folder = Start.NewDataFolder();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);
		FreshGame.LoadTables();
		ProgressStorage keptProgress = KeyValueManager.ProgressStorage;
		MissionStorage keptMissions = KeyValueManager.MissionStorage;
		try
		{
			int stage = KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_FARM_1");
			int level = KeyChain.StringKeyToIntKey("ITEM_CHARACTER_LEVEL_FARMER");
			int enemy = KeyChain.StringKeyToIntKey("ENEMY_TEST");
			int firstSteps = KeyChain.StringKeyToIntKey("MISSION_FIRST_STEPS");
			int rootPuller = KeyChain.StringKeyToIntKey("MISSION_ROOT_PULLER");

			// The plain file: no last stage.
			LocalProgressSerializer plain = new LocalProgressSerializer();
			// The plain write has no last stage or episode and a team with only the farmer; the
			// encrypted write below sets all three, and the merge takes them from it.
			plain.UseEncrypt = false;
			Add(KeyChain.CURRENCY_Coin, GameItemAddReason.Obtain, 100, 30);
			Add(level, GameItemAddReason.Obtain, 3, 0);
			Add(KeyChain.ITEM_Coin_Doubler, GameItemAddReason.Purchase, 0, 0);
			AddStage(stage, 2, 1, 400);
			KeyValueManager.ProgressStorage.SelectedPlayerCharacterList = new int[] { KeyChain.PC_Farmer, -1, -1 };
			plain.Deserialize();

			// The same keys come again on top: 50 coins in and 10 out, level 5, one doubler, and
			// crystals that only this write has.
			LocalProgressSerializer encrypted = new LocalProgressSerializer();
			encrypted.UseEncrypt = true;
			Add(KeyChain.CURRENCY_Coin, GameItemAddReason.Obtain, 50, 10);
			Add(level, GameItemAddReason.Obtain, 5, 0);
			Add(KeyChain.ITEM_Coin_Doubler, GameItemAddReason.Purchase, 1, 0);
			Add(KeyChain.CURRENCY_Crystal, GameItemAddReason.Promotion, 9, 0);
			AddStage(stage, 3, 2, 300);
			KeyValueManager.ProgressStorage.LastEpisodeID = "EPISODE_1";
			KeyValueManager.ProgressStorage.LastStageID = "STAGE_EP1_TEXAS_FARM_1";
			KeyValueManager.ProgressStorage.SelectedPlayerCharacterList = new int[] { KeyChain.PC_Nurse, KeyChain.PC_Mib, -1 };
			encrypted.Deserialize();

			// Mission counters and statuses follow the same pattern: one set for the plain write,
			// then one for the encrypted write.
			LocalMissionSerializer plainMissions = new LocalMissionSerializer();
			plainMissions.UseEncrypt = false;
			KeyValueManager.MissionStorage.AccumulatedData.KillCountList.Add(enemy, 30);
			KeyValueManager.MissionStorage.AccumulatedData.TotalDeathCount = 2;
			KeyValueManager.MissionStorage.MissionStatusList.Add(firstSteps, new MissionStatus(firstSteps, true, false));
			KeyValueManager.MissionStorage.MissionStatusList.Add(rootPuller, new MissionStatus(rootPuller, false, false));
			plainMissions.Deserialize();

			LocalMissionSerializer encryptedMissions = new LocalMissionSerializer();
			encryptedMissions.UseEncrypt = true;
			KeyValueManager.MissionStorage.AccumulatedData.KillCountList.Add(enemy, 12);
			KeyValueManager.MissionStorage.AccumulatedData.TotalDeathCount = 5;
			KeyValueManager.MissionStorage.MissionStatusList.Add(firstSteps, new MissionStatus(firstSteps, false, true));
			KeyValueManager.MissionStorage.MissionStatusList.Add(rootPuller, new MissionStatus(rootPuller, true, false));
			encryptedMissions.Deserialize();

			// Both merges run before anything is read back, and the progress merge leaves
			// EncUserData.bytes in the folder.
			SaveDataMerger.MergeProgressData();
			SaveDataMerger.MergeMissionData();
			Assert.True(File.Exists(Path.Combine(folder, "EncUserData.bytes")));
			new MergedLocalProgressSerializer().Serialize();
			new MergedLocalMissionSerializer().Serialize();
			ProgressStorage merged = KeyValueManager.ProgressStorage;
			MissionStorage mergedMissions = KeyValueManager.MissionStorage;

			GameItem coin = merged.GameItemList[KeyChain.CURRENCY_Coin];
			// Coins come to 100 + 50 = 150 in and 30 + 10 = 40 out; the level is max(3, 5) = 5;
			// the doubler is max(0, 1) = 1; crystals are 9 from the encrypted write alone.
			Assert.Equal(new int[] { 150, 40 }, new int[] { coin.Income, coin.Expenditure });
			Assert.Equal(5, merged.GameItemList[level].Remain);
			Assert.Equal(1, merged.GameItemList[KeyChain.ITEM_Coin_Doubler].Remain);
			Assert.Equal(9, merged.GameItemList[KeyChain.CURRENCY_Crystal].Remain);
			StageStatus stageStatus = merged.StageProgressList[stage];
			// Trials are 2 + 3 = 5, clears 1 + 2 = 3, and the score is max(400, 300) = 400.
			Assert.Equal(new int[] { 5, 3, 400 }, new int[] { stageStatus.TrialCount, stageStatus.ClearCount, stageStatus.HighScore });
			Assert.Equal("STAGE_EP1_TEXAS_FARM_1", merged.LastStageID);
			Assert.Equal(new int[] { KeyChain.PC_Nurse, KeyChain.PC_Mib, -1 }, merged.SelectedPlayerCharacterList);

			// Kills are 30 + 12 = 42 and deaths 2 + 5 = 7. First steps takes its cleared flag from
			// the plain write and its synced flag from the encrypted one. Root puller is cleared
			// only in the encrypted write.
			Assert.Equal(42, mergedMissions.AccumulatedData.KillCountList[enemy]);
			Assert.Equal(7, mergedMissions.AccumulatedData.TotalDeathCount);
			Assert.True(mergedMissions.MissionStatusList[firstSteps].IsCleared);
			Assert.True(mergedMissions.MissionStatusList[firstSteps].IsGameCenterSynced);
			Assert.True(mergedMissions.MissionStatusList[rootPuller].IsCleared);
		}
		finally
		{
			KeyValueManager.ProgressStorage = keptProgress;
			KeyValueManager.MissionStorage = keptMissions;
		}
	}

	/// <summary>
	/// Adds a new item with `added` under the given reason and `consumed` taken as Consume. Its
	/// Income is `added`, its Expenditure `consumed`, and its Remain the difference: 100 and 30
	/// leave Remain 70.
	/// </summary>
	static void Add(int item, GameItemAddReason reason, int added, int consumed)
	{
		GameItem gameItem = new GameItem(ProfileDB.FindGameItemProfile(item));
		gameItem.AddValue(reason, added);
		gameItem.SubValue(GameItemSubtractReason.Consume, consumed);
		KeyValueManager.ProgressStorage.GameItemList.Add(item, gameItem);
	}

	/// <summary>
	/// Only the counts and the high score are set; every other field keeps what a new StageStatus
	/// starts with.
	/// </summary>
	static void AddStage(int stage, int trials, int clears, int score)
	{
		StageStatus status = new StageStatus(stage);
		status.TrialCount = trials;
		status.ClearCount = clears;
		status.HighScore = score;
		KeyValueManager.ProgressStorage.StageProgressList.Add(stage, status);
	}
}
