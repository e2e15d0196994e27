using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a battle: the stage built by TriggerManager, orders by touch through InputManager's
/// picking, the HUD's skill, tag and assist buttons, the tutorial stage, and the rules they rest
/// on (damage and critical formulas, drop amounts).
/// </summary>
public class BattleTests
{
	static readonly int s_Farmer = KeyChain.StringKeyToIntKey("PC_FARMER");
	static readonly int s_FlowerShop = KeyChain.StringKeyToIntKey("PC_FLOWERSHOP");

	// The start's menu path to the first battle stage: title, the opening narrative, then the tutorial.
	const string ToTheTutorial = "frames 100; event TitleUIListener TapToStart TouchEnd_MouseUp; frames 60; event StageUIListener -1; frames 10; "
		+ "event NarrativePlayUIListener Next; frames 5; event NarrativePlayUIListener Next; frames 5; event NarrativePlayUIListener Next; frames 5; "
		+ "event StageUIListener -1; frames 200; screen; event GUIManager BeginPlay TouchEnd_MouseUp; frames 300";

	[Fact]
	public void TheTutorialStageForcesItsTeamAndStepsThroughMoveDragAndAttack()
	{
		// The marker of the first lesson stands at (430, 30): the ground is tapped there. Then the
		// farmer, standing on it, is dragged to the second marker at (80, 180). The attack lesson
		// brings an enemy to (135, 110), which is tapped.
		string output = Start.Run(ToTheTutorial + "; screen; touch began 430 290; touch ended 430 290; frames 200; screen; "
			+ "touch began 430 315; touch moved 300 200; touch moved 80 140; touch ended 80 140; frames 400; screen; "
			+ "touch began 135 235; touch ended 135 235; frames 60; screen");

		string[] screens = output.Split("DataInitializer\n");
		Assert.Equal(6, screens.Length);
		Assert.Contains("    PC_FARMER\n", screens[1]);
		Assert.Contains("    PC_FLOWERSHOP\n", screens[1]);
		Assert.Contains("m_TxtStageTitle \"Farm Lessons\"", screens[1]);
		Assert.Contains("m_TxtTutorial \"Tap the marker to walk there.\"", screens[2]);
		Assert.Contains("m_TxtTutorial \"Drag from your character to the marker.\"", screens[3]);
		Assert.Contains("m_TxtTutorial \"Tap the enemy to attack it.\"", screens[4]);
		Assert.Contains("CYCLOID_TUTORIAL_ROOT", screens[4]);
		Assert.Contains("EFFECT_THRUST", screens[5]);
		Assert.DoesNotContain("Exception", output);
	}

	// The game's own start-up (DataInitializer.Awake) over a fresh data folder, once per process,
	// and the language it sets (an earlier test in this process may have changed it).
	static void LoadGameData()
	{
		if (MissionManager.MissionList == null || MissionManager.MissionList.Count == 0)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Start.NewDataFolder());
			new GameObject("DataInitializer").AddComponent<DataInitializer>();
		}
		UserStatus.Language = LanguageType.En_US;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.Step();
		}
	}

	// A finger on the screen at a stage position (logical units, y down): the ground's top edge
	// is 320 pixels up, and the camera's scroll moves the stage under the screen.
	static void Touch(TouchPhase phase, LogicalVector2 at, float above = 0f)
	{
		Input.FeedTouch(phase, new Vector2(at.x + CameraManager.CurrentPosition, 320f - at.y + above));
		PlayerLoop.Step();
	}

	static void Tap(LogicalVector2 at, float above = 0f)
	{
		Touch(TouchPhase.Began, at, above);
		Touch(TouchPhase.Ended, at, above);
		Frames(1);
	}

	[Fact]
	public void AStageIsPlayedWithTouchOrdersSkillsTagAndAssist()
	{
		// The road stage as the team screen hands it over, with the expansion file the
		// download scene fetches (the background planes, the ground that taps land on, come from it).
		// The farmer at level 5, whose perk enables his second skill.
		LoadGameData();
		GameItem farmerLevel = UserStatus.GetGameItem(KeyChain.StringKeyToIntKey("ITEM_CHARACTER_LEVEL_FARMER"));
		farmerLevel.AddValue(GameItemAddReason.Obtain, 4);
		try
		{
			PlayWithOrdersAndSkills();
		}
		finally
		{
			farmerLevel.SubValue(GameItemSubtractReason.Consume, 4);
		}
	}

	static void PlayWithOrdersAndSkills()
	{
		GooglePlayDownloader.FetchOBB();
		PlayerLoop.LoadScene = Program.LoadScene;
		GlobalVariables.StageID = KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_ROAD");
		UserStatus.SelectedPlayerCharacters.Clear();
		UserStatus.SelectedPlayerCharacters.AddRange(new int[] { s_Farmer, s_FlowerShop });
		Application.LoadLevel("TestScene");
		Frames(200);
		GUIManager gui = TriggerManager.GUIManagerInstance;
		ObjectManager objects = TriggerManager.ObjectManagerInstance;
		gui.OnEvent(10, TouchEventType.TouchEnd_MouseUp);
		for (int i = 0; i < 600 && objects.EnemyList.Count == 0; i++)
		{
			PlayerLoop.Step();
		}
		LogicComponent farmer = objects.CurrentPC;
		Assert.Equal(s_Farmer, farmer.Data.ID);
		Assert.NotEmpty(objects.EnemyList);

		// Tapping the ground sends the farmer there; tapping an enemy attacks it with the basic skill.
		Tap(new LogicalVector2(farmer.Position.x, 200f));
		Assert.Equal(OrderType.Move, farmer.Order.Type);
		Assert.Equal(200f, farmer.Order.Target.Position.y, 1);
		LogicComponent enemy = objects.EnemyList[0];
		Tap(enemy.Position, 25f);
		Assert.Equal(OrderType.Skill, farmer.Order.Type);
		Assert.Equal(0, farmer.Order.Index);
		Assert.Same(enemy, farmer.Order.Target.Object);
		Assert.Same(enemy, objects.LastTarget);

		// Skills 1 and 2 from the HUD, each with a full gauge, once the farmer has reached the enemy.
		for (int i = 0; i < 300 && LogicalVector2.CalcDistance(farmer.Position, enemy.Position) > 60f; i++)
		{
			PlayerLoop.Step();
		}
		Assert.Equal(1f, farmer.Skills[1].Progress);
		gui.OnEvent(3, TouchEventType.TouchBegan_MouseDown);
		Frames(1);
		Assert.Equal(OrderType.Skill, farmer.Order.Type);
		Assert.Equal(1, farmer.Order.Index);
		for (int i = 0; i < 300 && farmer.Order.Type == OrderType.Skill; i++)
		{
			PlayerLoop.Step();
		}
		Assert.True(farmer.Skills[1].Progress < 1f);
		Assert.Equal(1f, farmer.Skills[2].Progress);
		gui.OnEvent(4, TouchEventType.TouchBegan_MouseDown);
		Frames(30);
		Assert.True(farmer.Skills[2].Progress < 1f);
		Frames(90);

		// Holding on the ground is the force attack at that spot.
		float side = farmer.Position.x > 256f ? -1f : 1f;
		LogicalVector2 hold = new LogicalVector2(farmer.Position.x + side * 40f, farmer.Position.y);
		Touch(TouchPhase.Began, hold);
		Frames(30);
		Assert.Equal(OrderType.Skill, farmer.Order.Type);
		Assert.Null(farmer.Order.Target.Object);
		Assert.Equal(hold.x, farmer.Order.Target.Position.x, 1);
		Touch(TouchPhase.Ended, hold);
		Frames(60);

		// Dragging from the farmer moves him to where the finger is lifted.
		side = farmer.Position.x > 256f ? -1f : 1f;
		LogicalVector2 lifted = new LogicalVector2(farmer.Position.x + side * 80f, 40f);
		Touch(TouchPhase.Began, farmer.Position, 25f);
		Touch(TouchPhase.Moved, new LogicalVector2(farmer.Position.x + side * 40f, 60f));
		Touch(TouchPhase.Ended, lifted);
		Frames(1);
		Assert.Equal(OrderType.Move, farmer.Order.Type);
		Assert.Equal(lifted.x, farmer.Order.Target.Position.x, 1);
		Assert.Equal(40f, farmer.Order.Target.Position.y, 1);

		// Tag to the flower shop; the farmer, now in reserve, assists her.
		gui.OnEvent(1, TouchEventType.TouchBegan_MouseDown);
		Frames(2);
		Assert.Equal(s_FlowerShop, objects.CurrentPC.Data.ID);
		Frames(60);
		gui.OnEvent(8, TouchEventType.TouchBegan_MouseDown);
		Frames(1);
		Assert.Equal(OrderType.Assist, farmer.Order.Type);
		Assert.Same(objects.CurrentPC, farmer.Order.Target.Object);
	}

	[Fact]
	public void DamageIsStrengthTimesBothMultipliersAndTheRatesHalveAtTheirConstants()
	{
		LoadGameData();
		Data_Object farmer = DataDB.FindObjectData(s_Farmer);
		float strength = Formula.CalcStat(farmer, 1, ObjectStat.Strength);
		float defence = Formula.CalcStat(farmer, 1, ObjectStat.Defence);
		float dexterity = Formula.CalcStat(farmer, 1, ObjectStat.Dexterity);

		Assert.Equal(strength * 2f * 1.5f, Formula.CalcDamage(farmer, 1, 2f, 1.5f), 3);
		// The growth curve scales the stat: the level-5 strength is the initial one times its multiplier.
		Assert.Equal(farmer.InitialStat[(int)ObjectStat.Strength] * GameConstants.GrowthMultipliers[(int)farmer.GrowthFactorGrade[(int)ObjectStat.Strength]][5], Formula.CalcStat(farmer, 5, ObjectStat.Strength), 3);
		Assert.Equal(0.5f, Formula.CalcDefenseRate(farmer, 1, GameConstants.DefenseConstant / defence), 4);
		Assert.Equal(0.5f, Formula.CalcCriticalRate(farmer, 1, GameConstants.CriticalRateConstant / dexterity, 0.3f), 4);
		Assert.True(Formula.CalcCriticalRate(farmer, 1, 10f) < 1f);
	}

	[Fact]
	public void TheCriticalMultiplierRunsFromOneToOnePlusItsCapPlusThePerkBonus()
	{
		LoadGameData();
		Data_Object farmer = DataDB.FindObjectData(s_Farmer);
		float dexterity = Formula.CalcStat(farmer, 1, ObjectStat.Dexterity);
		float atCap = GameConstants.CriticalMultiplierSeedCap / dexterity;

		// No dexterity: the cosine at 1.5 pi is 0. Dexterity at the seed cap: the full bonus.
		Assert.Equal(1f, Formula.CalcCriticalMultiplier(farmer, 1, 0f), 4);
		Assert.Equal(1f + GameConstants.CriticalMultiplierBonusCap, Formula.CalcCriticalMultiplier(farmer, 1, atCap), 4);
		Assert.Equal(1f + GameConstants.CriticalMultiplierBonusCap + 0.25f, Formula.CalcCriticalMultiplier(farmer, 1, atCap * 3f, 0.25f), 4);
		// A negative seed would give a negative cosine, which is dropped: never below 1.
		Assert.Equal(1f, Formula.CalcCriticalMultiplier(farmer, 1, -atCap), 4);
	}

	[Fact]
	public void CollectedDropsPayCoinsByGradeTimesTheDoublerAndCrystalsByGrade()
	{
		LoadGameData();
		PlayerLoop.LoadScene = Program.LoadScene;
		GlobalVariables.StageID = KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_ROAD");
		UserStatus.SelectedPlayerCharacters.Clear();
		UserStatus.SelectedPlayerCharacters.Add(s_Farmer);
		Application.LoadLevel("TestScene");
		Frames(200);
		ObjectManager objects = TriggerManager.ObjectManagerInstance;
		LogicComponent farmer = objects.CurrentPC;
		LogicComponent_DropObject cash = (LogicComponent_DropObject)objects.CreateObject(KeyChain.StringKeyToIntKey("DROP_CASH_OBJECT"), farmer.Position, OwnerType.NPC, ObjectDirection.Right);
		LogicComponent_DropObject gold = (LogicComponent_DropObject)objects.CreateObject(KeyChain.StringKeyToIntKey("DROP_GOLD_OBJECT"), farmer.Position, OwnerType.NPC, ObjectDirection.Right);
		LogicComponent_DropObject crystal = (LogicComponent_DropObject)objects.CreateObject(KeyChain.StringKeyToIntKey("DROP_CRYSTAL_OBJECT"), farmer.Position, OwnerType.NPC, ObjectDirection.Right);
		int coins = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin);
		int crystals = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal);

		// Cash of grade 3 with the doubler: 3 x (5 to 9), doubled.
		cash.Grade = 3;
		GlobalVariables.CoinDoubler = 2;
		try
		{
			TriggerManager.Instance.SkillHandler_CollectCash(cash, new Target(farmer));
		}
		finally
		{
			GlobalVariables.CoinDoubler = 1;
		}
		int paid = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin) - coins;
		Assert.InRange(paid, 3 * GameConstants.DropCash_Minimum * 2, (3 * GameConstants.DropCash_Maximum - 1) * 2);
		Assert.Equal(0, paid % 2);

		// Gold of grade 0 counts as grade 1; nothing is paid without a collector.
		gold.Grade = 0;
		TriggerManager.Instance.SkillHandler_CollectGold(gold, new Target(LogicalVector2.Zero));
		Assert.Equal(coins + paid, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin));
		TriggerManager.Instance.SkillHandler_CollectGold(gold, new Target(farmer));
		Assert.InRange(UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin) - coins - paid, GameConstants.DropGold_Minimum, GameConstants.DropGold_Maximum - 1);

		// A crystal pays its grade, unclamped.
		crystal.Grade = 4;
		TriggerManager.Instance.SkillHandler_CollectCrystal(crystal, new Target(farmer));
		Assert.Equal(crystals + 4, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal));
	}
}
