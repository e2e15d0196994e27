using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The end of a battle: victory and its result screen, defeat and the revive offer, the HUD's
/// pause, retry and quit, and the missions checked when a stage ends.
/// </summary>
public class BattleEndTests
{
	static readonly int s_Farmer = KeyChain.StringKeyToIntKey("PC_FARMER");
	static readonly int s_Football = KeyChain.StringKeyToIntKey("PC_FOOTBALL");

	static GameManager PlayUntilTheEnd(string stage, params int[] team)
	{
		FreshGame.BeginStage(stage, team);
		return UntilTheEnd();
	}

	// The mission totals as last saved.
	static int SavedKills()
	{
		int kills = 0;
		foreach (int count in KeyValueManager.MissionStorage.AccumulatedData.KillCountList.Values)
		{
			kills += count;
		}
		return kills;
	}

	// The rating crystals a rating fills: the first for any rating, the second from 80 %, the third from 99 %.
	static int RatingCrystals(float rating)
	{
		return rating >= 99 ? 3 : rating >= 80 ? 2 : 1;
	}

	static GameManager UntilTheEnd()
	{
		for (int i = 0; i < 30000 && !TriggerManager.GameManagerInstance.IsGameEnd; i++)
		{
			PlayerLoop.Step();
		}
		Assert.True(TriggerManager.GameManagerInstance.IsGameEnd, "wave " + TriggerManager.GameManagerInstance.WaveIndex + " init " + TriggerManager.GameManagerInstance.IsInitialized + " pcs " + TriggerManager.ObjectManagerInstance.PCList.Count + " scale " + Time.timeScale);
		return TriggerManager.GameManagerInstance;
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectsOfType(typeof(T))[0];
	}

	// The clock (the stage time on the HUD's stage info) as the last screen shows it.
	static string Clock(string screen)
	{
		MatchCollection clocks = Regex.Matches(screen, "m_LargeText \"[^\"]*\"\n.*\n *m_SmallText \"[^\"]*\"");
		return clocks[clocks.Count - 1].Value;
	}

	[Fact]
	public void TheBackKeyAndTheHudPauseRetryAndQuitTheBattle()
	{
		FreshGame.Run(typeof(BattleEndTests), nameof(HudPauseRetryBack));
	}

	static void HudPauseRetryBack()
	{
		FreshGame.LoadGameData();
		GameManager game = FreshGame.BeginStage("STAGE_EP1_TEXAS_ROAD", s_Farmer);
		string running = FreshGame.Commands("frames 30; screen");
		string paused = FreshGame.Commands("key Escape; screen") + FreshGame.Commands("frames 300; screen");
		string resumed = FreshGame.Commands("key Escape; frames 30; screen");

		// The loading panel left with the load; the pause panel is there only while paused, and
		// the clock stands still meanwhile.
		Assert.DoesNotContain("m_TxtBriefingTitle", running + paused + resumed);
		Assert.DoesNotContain("m_PauseScreen", running + resumed);
		Assert.Contains("m_PauseScreen\n    m_TxtStageTitle \"Dirt Road\"", paused);
		Assert.Equal(2, paused.Split(Clock(paused)).Length - 1);
		Assert.NotEqual(Clock(paused), Clock(resumed));

		// The HUD's pause, resume, retry (the stage loaded anew) and quit to the menus (the title, as
		// this process has not shown it yet).
		string hudPaused = FreshGame.Commands("event GUIManager Pause TouchBegan_MouseDown; frames 5; screen");
		Assert.Contains("m_PauseScreen\n    m_TxtStageTitle \"Dirt Road\"", hudPaused);
		Assert.Contains("m_TxtCrystal \"+0\"", hudPaused);
		string retried = FreshGame.Commands("event GUIManager Resume; frames 5; event GUIManager Retry; frames 200; event GUIManager BeginPlay TouchEnd_MouseUp; frames 30");
		Assert.NotSame(game, TriggerManager.GameManagerInstance);
		Assert.Equal(GlobalVariables.BattleTimeScale, Time.timeScale);
		string menus = FreshGame.Commands("event GUIManager BackToStage; frames 200; screen");
		Assert.Contains("\nUIController\n", menus);
		Assert.DoesNotContain("Exception:", running + paused + resumed + hudPaused + retried + menus);
	}

	[Fact]
	public void AWonStageShowsItsRatingPaysItsBonusesSavesTheClearAndGoesOnToTheNextStage()
	{
		FreshGame.Run(typeof(BattleEndTests), nameof(WonStage));
	}

	static void WonStage()
	{
		FreshGame.LoadGameData();
		KeyValueManager.Save();
		int killsBefore = SavedKills();
		int deathsBefore = KeyValueManager.MissionStorage.AccumulatedData.TotalDeathCount;
		int crystalsBefore = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal);
		GameManager game = PlayUntilTheEnd("STAGE_EP1_TEXAS_FARM_2", s_Farmer, s_Football);
		// A normal stage rates the clear time: a point off per second over the standard time, at most 90.
		int expected = 100 - Mathf.Clamp(Mathf.CeilToInt(game.SavedTime) - game.Data.StandardTime, 0, 90);
		int battleCrystals = game.Crystal;
		FreshGame.Frames(600);

		ResultGUIListener result = Find<ResultGUIListener>();
		Assert.Equal(expected, game.StarRating);
		Assert.Equal(expected + "%", result.m_TxtRating.Text);
		Assert.True(result.m_BtnGotoMain.gameObject.active);
		Assert.True(result.m_BtnRetry.gameObject.active);
		string saved = Start.ReadSave(Application.persistentDataPath);
		Assert.Contains("<LastClearedStageID>STAGE_EP1_TEXAS_FARM_2</LastClearedStageID>", saved);
		Assert.Contains("STAGE_EP1_TEXAS_FARM_2\t1\t1\t" + game.Score + "\t" + expected + "\t", saved);
		// The battle's kills and fallen PCs went to the missions, which took them in at the end.
		Assert.True(game.KillCount > 0);
		Assert.Equal(killsBefore + game.KillCount, SavedKills());
		Assert.Equal(deathsBefore + game.PCDeathCount, KeyValueManager.MissionStorage.AccumulatedData.TotalDeathCount);
		// The first clear pays a rating crystal per star the rating fills, and the stage's mission
		// team (Farmer and Football) its bonus, into the wallet.
		int ratingCrystals = RatingCrystals(expected);
		Assert.Equal(battleCrystals + ratingCrystals * GameConstants.RatingBonusCrystal + GameConstants.MissionBonusCrystal, game.Crystal);
		Assert.Equal(crystalsBefore + game.Crystal, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal));

		// The same battle won again with the mission team: the mission bonus and the rating crystals
		// of the stars filled before were paid already; a star filled for the first time pays.
		result.OnEvent(1, TouchEventType.Down_And_Up);
		FreshGame.BeginLoadingStage();
		game = UntilTheEnd();
		battleCrystals = game.Crystal;
		FreshGame.Frames(600);
		result = Find<ResultGUIListener>();
		Assert.True(result.m_BtnRetry.gameObject.active);
		Assert.Equal(battleCrystals + (Math.Max(RatingCrystals(game.StarRating), ratingCrystals) - ratingCrystals) * GameConstants.RatingBonusCrystal, game.Crystal);

		result.OnEvent(2, TouchEventType.Down_And_Up);
		FreshGame.Frames(2);
		Assert.Equal(KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_ROAD"), GlobalVariables.StageID);
		Assert.NotSame(game, TriggerManager.GameManagerInstance);
	}

	[Fact]
	public void ALostStageOffersARevivePaidInCrystalsNotPressableWithTooFewThenShowsTheDefeat()
	{
		FreshGame.Run(typeof(BattleEndTests), nameof(LostStage));
	}

	static void LostStage()
	{
		FreshGame.LoadGameData();
		int clears = UserStatus.GetStageStatus(KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_FARM_2")).ClearCount;
		GameManager game = PlayUntilTheEnd("STAGE_EP1_TEXAS_FARM_2", s_Farmer);
		FreshGame.Frames(150);
		ReviveGUIListener revive = Find<ReviveGUIListener>();
		Assert.True(revive.Enabled);
		Assert.Equal("10", revive.m_TxtCost.Text);

		// The wallet as the battle left it (with the crystals picked up).
		int crystals = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal);
		FreshGame.Commands("event ReviveGUIListener Revive");
		Assert.False(game.IsGameEnd);
		Assert.Equal(crystals - 10, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal));

		// Fallen again with fewer crystals than the price: the revive button is switched off.
		GameItem wallet = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);
		wallet.SubValue(GameItemSubtractReason.Consume, wallet.Remain - 5);
		UntilTheEnd();
		FreshGame.Frames(150);
		Assert.True(revive.Enabled);
		Assert.Contains("can't be pressed", FreshGame.Commands("event ReviveGUIListener Revive"));
		Assert.Equal(5, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal));
		FreshGame.Frames(600);
		ResultGUIListener result = Find<ResultGUIListener>();
		Assert.False(revive.Enabled);
		Assert.True(result.m_BtnRetry.gameObject.active);
		Assert.True(result.m_BtnGotoMain.gameObject.active);
		Assert.Equal(clears, UserStatus.GetStageStatus(KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_FARM_2")).ClearCount);
	}

	[Fact]
	public void TheRevivePriceIsTwoThirdsOfTheTeamsCrystalPriceButAtLeastTen()
	{
		FreshGame.Run(typeof(BattleEndTests), nameof(RevivePrice));
	}

	static void RevivePrice()
	{
		// Farmer at level 20 (40 crystals) and Football at level 1 (2): 65 % of 42 is 27.
		FreshGame.LoadGameData();
		UserStatus.GetGameItem(KeyChain.StringKeyToIntKey("ITEM_CHARACTER_LEVEL_FARMER")).AddValue(GameItemAddReason.Obtain, 19);
		FreshGame.BeginStage("STAGE_EP1_TEXAS_FARM_2", s_Farmer, s_Football);
		Assert.Equal(27, TriggerManager.GameManagerInstance.ReviveCostCrystal);
	}
}
