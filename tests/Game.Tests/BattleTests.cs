using System;
using System.Collections.Generic;
using System.IO;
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
	static readonly int s_Football = KeyChain.StringKeyToIntKey("PC_FOOTBALL");

	// The start's menu path to the first battle stage: title, the opening narrative, then the tutorial.
	const string ToTheTutorial = Start.ToTheTutorialStage + "; screen; event GUIManager BeginPlay TouchEnd_MouseUp; frames 300";

	[Fact]
	public void TheTutorialStageStepsThroughItsLessonsToItsEndAndCountsAsCleared()
	{
		// Touches are in screen pixels: x = 2 * stage x + the camera's scroll, y = 640 - 2 * stage y
		// - 280 (the stage's far position); the camera scrolls to -64 when the farmer walks to the
		// right edge and back to 0 when he returns. Move: the marker of the first lesson stands at
		// (430, 30): the ground is tapped there (a tap reaches y 40 at most). Drag: the farmer,
		// standing at (430, 40), is dragged near the second marker at (80, 180). Attack: an enemy
		// walks to (135, 110) and is tapped; two more stop at (256, 60) and (256, 160), the second
		// tapped from beside it, at (180, 160). Force attack: the ground between the two next
		// enemies, at (345, 80), is held. Skill, tag and assist: the tutorial's button, which
		// presses the HUD button it covers; the farmer's herd sweeps the screen and the stage is won.
		string folder = Start.NewDataFolder();
		string output = Start.Run(ToTheTutorial + "; screen; touch began 860 300; touch ended 860 300; frames 200; screen; "
			+ "touch began 796 305; touch moved 500 200; touch moved 96 60; touch ended 96 60; frames 400; screen; "
			+ "touch began 270 165; touch ended 270 165; frames 60; screen; frames 200; "
			+ "touch began 512 265; touch ended 512 265; frames 200; touch began 360 40; touch ended 360 40; frames 100; "
			+ "touch began 512 65; touch ended 512 65; frames 200; screen; "
			+ "touch began 690 200; frames 20; touch ended 690 200; frames 450; screen; "
			+ "event GUIManager Skill1 TouchBegan_MouseDown; event UITutorialManager TutorialBtn; frames 310; screen; "
			+ "event GUIManager Unit2 TouchBegan_MouseDown; event UITutorialManager TutorialBtn; frames 310; screen; "
			+ "event GUIManager Assist_Unit2 TouchBegan_MouseDown; event UITutorialManager TutorialBtn; frames 400; screen", folder);

		string[] screens = output.Split("DataInitializer\n");
		Assert.Equal(11, screens.Length);
		Assert.Contains("    PC_FARMER\n", screens[1]);
		Assert.Contains("    PC_FLOWERSHOP\n", screens[1]);
		Assert.Contains("m_TxtStageTitle \"Farm Lessons\"", screens[1]);
		Assert.Contains("m_TxtTutorial \"Tap the marker to walk there.\"", screens[2]);
		Assert.Contains("m_TxtTutorial \"Drag from your character to the marker.\"", screens[3]);
		Assert.Contains("m_TxtTutorial \"Tap the enemy to attack it.\"", screens[4]);
		Assert.Contains("CYCLOID_TUTORIAL_ROOT", screens[4]);
		// The first enemy fell at the first blow; two more come in from the right.
		Assert.Equal(2, screens[5].Split("\n    CYCLOID_TUTORIAL_ROOT\n").Length - 1);
		Assert.Contains("m_TxtTutorial \"Hold the ground to attack there.\"", screens[6]);
		Assert.Contains("m_TxtTutorial \"Tap the skill button.\"", screens[7]);
		Assert.Contains("m_TxtTutorial \"Tap your partner to swap in.\"", screens[8]);
		Assert.Contains("m_TxtTutorial \"Tap the assist button for help.\"", screens[9]);
		// The herd felled all nine enemies of the last lesson: the result screen, and the save
		// counts the tutorial as cleared once.
		Assert.DoesNotContain("\n    CYCLOID_TUTORIAL_ROOT\n", screens[10]);
		Assert.Contains("UI_Result(Clone)", screens[10]);
		string save = Start.ReadSave(folder);
		Assert.Contains("<Item>STAGE_EP1_TEXAS_FARM_1\t1\t1\t", save);
		Assert.Contains("<LastClearedStageID>STAGE_EP1_TEXAS_FARM_1</LastClearedStageID>", save);
		Assert.DoesNotContain("Exception", output);
	}

	static void LevelUp(string levelItem, int levels)
	{
		UserStatus.GetGameItem(KeyChain.StringKeyToIntKey(levelItem)).AddValue(GameItemAddReason.Obtain, levels);
	}

	// A finger on the screen at a stage position (logical units, y down): where the game draws
	// that position on the stage, moved by the camera's scroll, from the screen's lower left corner.
	static void Touch(TouchPhase phase, LogicalVector2 at, float above = 0f)
	{
		Vector3 drawn = at.ToScreenPosition();
		Input.FeedTouch(phase, new Vector2(drawn.x + CameraManager.CurrentPosition + Screen.width * 0.5f, drawn.y + Screen.height * 0.5f + above));
		PlayerLoop.Step();
	}

	static void Tap(LogicalVector2 at, float above = 0f)
	{
		Touch(TouchPhase.Began, at, above);
		Touch(TouchPhase.Ended, at, above);
		FreshGame.Frames(1);
	}

	[Fact]
	public void AStageIsPlayedWithTouchOrdersSkillsTagAndAssist()
	{
		FreshGame.Run(typeof(BattleTests), nameof(PlayWithOrdersAndSkills));
	}

	static void PlayWithOrdersAndSkills()
	{
		// The road stage; the farmer at level 5, whose perk enables his second skill.
		FreshGame.LoadGameData();
		LevelUp("ITEM_CHARACTER_LEVEL_FARMER", 4);
		FreshGame.BeginStage("STAGE_EP1_TEXAS_ROAD", s_Farmer, s_FlowerShop);
		GUIManager gui = TriggerManager.GUIManagerInstance;
		ObjectManager objects = TriggerManager.ObjectManagerInstance;
		for (int i = 0; i < 600 && objects.EnemyList.Count == 0; i++)
		{
			PlayerLoop.Step();
		}
		LogicComponent farmer = objects.CurrentPC;
		Assert.Equal(s_Farmer, farmer.Data.ID);
		// The first wave's first spawn, as the tables say: three CYCLOID_BASIC2 from the right edge.
		Assert.Equal(3, objects.EnemyList.Count);
		Assert.All(objects.EnemyList, e => Assert.Equal("CYCLOID_BASIC2", e.Data.name));
		Assert.All(objects.EnemyList, e => Assert.True(e.Position.x > 400f));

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
		FreshGame.Frames(1);
		Assert.Equal(OrderType.Skill, farmer.Order.Type);
		Assert.Equal(1, farmer.Order.Index);
		for (int i = 0; i < 300 && farmer.Order.Type == OrderType.Skill; i++)
		{
			PlayerLoop.Step();
		}
		Assert.True(farmer.Skills[1].Progress < 1f);
		Assert.Equal(1f, farmer.Skills[2].Progress);
		gui.OnEvent(4, TouchEventType.TouchBegan_MouseDown);
		FreshGame.Frames(30);
		Assert.True(farmer.Skills[2].Progress < 1f);
		FreshGame.Frames(90);

		// Holding on the ground is the force attack at that spot.
		float side = farmer.Position.x > 256f ? -1f : 1f;
		LogicalVector2 hold = new LogicalVector2(farmer.Position.x + side * 40f, farmer.Position.y);
		Touch(TouchPhase.Began, hold);
		FreshGame.Frames(30);
		Assert.Equal(OrderType.Skill, farmer.Order.Type);
		Assert.Null(farmer.Order.Target.Object);
		Assert.Equal(hold.x, farmer.Order.Target.Position.x, 1);
		Touch(TouchPhase.Ended, hold);
		FreshGame.Frames(60);

		// Dragging from the farmer moves him to where the finger is lifted.
		side = farmer.Position.x > 256f ? -1f : 1f;
		LogicalVector2 lifted = new LogicalVector2(farmer.Position.x + side * 80f, 40f);
		Touch(TouchPhase.Began, farmer.Position, 25f);
		Touch(TouchPhase.Moved, new LogicalVector2(farmer.Position.x + side * 40f, 60f));
		Touch(TouchPhase.Ended, lifted);
		FreshGame.Frames(1);
		Assert.Equal(OrderType.Move, farmer.Order.Type);
		Assert.Equal(lifted.x, farmer.Order.Target.Position.x, 1);
		Assert.Equal(40f, farmer.Order.Target.Position.y, 1);

		// Tag to the flower shop; the farmer, now in reserve, assists her.
		gui.OnEvent(1, TouchEventType.TouchBegan_MouseDown);
		FreshGame.Frames(2);
		Assert.Equal(s_FlowerShop, objects.CurrentPC.Data.ID);
		FreshGame.Frames(60);
		gui.OnEvent(8, TouchEventType.TouchBegan_MouseDown);
		FreshGame.Frames(1);
		Assert.Equal(OrderType.Assist, farmer.Order.Type);
		Assert.Same(objects.CurrentPC, farmer.Order.Target.Object);

		// The enemies fought back: someone in the team has lost health.
		Assert.Contains(objects.PCList, pc => pc.HP < pc.MaxHP);
	}

	[Fact]
	public void ABossStageEndsWhenItsBossFalls()
	{
		FreshGame.Run(typeof(BattleTests), nameof(BossStage));
	}

	static void BossStage()
	{
		// The barn with a new player's level-1 team: a first wave, then the boss wave with the
		// golem and its escorts, run by the golem boss wave handler.
		FreshGame.LoadGameData();
		GameManager game = FreshGame.BeginStage("STAGE_EP1_TEXAS_BARN", s_Farmer, s_Football);
		ObjectManager objects = TriggerManager.ObjectManagerInstance;
		int golemID = KeyChain.StringKeyToIntKey("CYCLOID_GOLEM");
		Play(3000, () => objects.EnemyList.Exists(e => e.Data.ID == golemID));
		LogicComponent golem = objects.EnemyList.Find(e => e.Data.ID == golemID);
		Assert.NotNull(golem);
		Assert.Equal(1, game.WaveIndex);
		Assert.True(game.CurrentWave.IsBossWave);

		// While the golem stands, the wave goes on with its escorts; once the team fells it, the
		// handler fells the rest and the wave (the last one) ends in victory, within the stage's
		// standard time.
		Play(3000, () => !golem.IsAlive || game.WaveIndex != 1 || game.IsGameEnd);
		Assert.False(golem.IsAlive);
		Play(100, () => game.IsGameEnd);
		Assert.True(game.IsGameEnd);
		Assert.Equal(2, game.WaveIndex);
		Assert.DoesNotContain(objects.EnemyList, e => e.IsAlive);
		Assert.True(game.SavedTime <= game.Data.StandardTime);
		FreshGame.Frames(300);
		Assert.Equal(1, UserStatus.GetStageStatus(KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_BARN")).ClearCount);
	}

	// Plays as a player would, for at most the given frames or until the condition holds: taps the
	// nearest enemy when the PC stands idle, uses a full skill on an enemy close by, tags a hurt PC
	// out and calls the partner's assist now and then.
	static void Play(int frames, Func<bool> until)
	{
		GUIManager gui = TriggerManager.GUIManagerInstance;
		ObjectManager objects = TriggerManager.ObjectManagerInstance;
		for (int i = 0; i < frames && !until(); i++)
		{
			LogicComponent pc = objects.CurrentPC;
			if (i % 10 == 0 && pc != null && pc.IsAlive)
			{
				bool partner = objects.PCList.Exists(p => p != pc && p.IsAlive);
				LogicComponent nearest = null;
				foreach (LogicComponent enemy in objects.EnemyList)
				{
					if (enemy.IsTargetable && (nearest == null || LogicalVector2.CalcDistance(enemy.Position, pc.Position) < LogicalVector2.CalcDistance(nearest.Position, pc.Position)))
					{
						nearest = enemy;
					}
				}
				bool close = nearest != null && LogicalVector2.CalcDistance(nearest.Position, pc.Position) < 100f;
				if (partner && pc.HP < pc.MaxHP * 0.35f)
				{
					gui.OnEvent(1, TouchEventType.TouchBegan_MouseDown);
				}
				else if (partner && i % 30 == 0)
				{
					gui.OnEvent(8, TouchEventType.TouchBegan_MouseDown);
				}
				if (close && pc.Skills[1].Progress >= 1f)
				{
					gui.OnEvent(3, TouchEventType.TouchBegan_MouseDown);
				}
				else if (close && pc.Skills[2] != null && pc.Skills[2].Progress >= 1f)
				{
					gui.OnEvent(4, TouchEventType.TouchBegan_MouseDown);
				}
				else if (nearest != null && pc.Order.Type == OrderType.None)
				{
					Tap(nearest.Position, 25f);
				}
			}
			PlayerLoop.Step();
		}
	}

	[Fact]
	public void EachPCsSkillsCastFromTheHUDWhereHeStandsOrAtTheLastTarget()
	{
		FreshGame.Run(typeof(BattleTests), nameof(HUDSkills));
	}

	static void HUDSkills()
	{
		// Every PC, at level 30 with both skills, on the road with no enemy tapped yet, once the
		// last skill is over: a skill that strikes where its caster stands is cast at once; one
		// that needs the last target waits for a tap on an enemy, then reaches it and is cast.
		FreshGame.LoadGameData();
		foreach (string name in new string[] { "FARMER", "FLOWERSHOP", "FOOTBALL", "SCIENTIST", "NURSE", "COMEDIAN", "MIB", "BLADEGIRL" })
		{
			LevelUp("ITEM_CHARACTER_LEVEL_" + name, 29);
			FreshGame.BeginStage("STAGE_EP1_TEXAS_ROAD", KeyChain.StringKeyToIntKey("PC_" + name));
			ObjectManager objects = TriggerManager.ObjectManagerInstance;
			LogicComponent pc = objects.CurrentPC;
			for (int index = 1; index <= 2; index++)
			{
				Skill skill = pc.Skills[index];
				for (int i = 0; i < 900 && (skill.Progress < 1f || objects.EnemyList.Count == 0 || (pc.Order.Type == OrderType.Skill && pc.Order.Index != 0)); i++)
				{
					PlayerLoop.Step();
				}
				objects.LastTarget = null;
				TriggerManager.GUIManagerInstance.OnEvent(2 + index, TouchEventType.TouchBegan_MouseDown);
				FreshGame.Frames(10);
				if (!skill.TargettingPattern.UseLastTarget)
				{
					Assert.True(skill.Progress < 1f, name + " skill " + index);
					continue;
				}
				Assert.Equal(1f, skill.Progress);
				Tap(objects.EnemyList[0].Position, 25f);
				TriggerManager.GUIManagerInstance.OnEvent(2 + index, TouchEventType.TouchBegan_MouseDown);
				for (int i = 0; i < 300 && skill.Progress >= 1f; i++)
				{
					PlayerLoop.Step();
				}
				Assert.True(skill.Progress < 1f, name + " skill " + index);
			}
		}
	}

	[Fact]
	public void DropsAreCollectedDuringPlayAndTheCoinDoublerDoublesTheCoins()
	{
		FreshGame.Run(typeof(BattleTests), nameof(CollectDrops));
	}

	static void CollectDrops()
	{
		// The coin doubler bought in the shop; the farmer walks (a tap on the ground) to each drop
		// the fallen enemies leave.
		FreshGame.LoadGameData();
		IAPHandler.IAP_Handler_AddGameItem(KeyChain.ITEM_Coin_Doubler, 1);
		LevelUp("ITEM_CHARACTER_LEVEL_FARMER", 29);
		int coins = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin);
		GameManager game = FreshGame.BeginStage("STAGE_EP1_TEXAS_FARM_2", s_Farmer);
		ObjectManager objects = TriggerManager.ObjectManagerInstance;
		for (int i = 0; i < 20000 && !game.IsGameEnd; i++)
		{
			LogicComponent drop = objects.DropObjectList.Find(d => d.IsAlive);
			if (drop != null && objects.CurrentPC.Order.Type == OrderType.None && i % 50 == 0)
			{
				Tap(drop.Position);
			}
			PlayerLoop.Step();
		}
		Assert.True(game.Money > 0);
		Assert.Equal(0, game.Money % 2);
		Assert.Equal(coins + game.Money, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin));
	}

	[Fact]
	public void DamageIsStrengthTimesBothMultipliersAndTheRatesHalveAtTheirConstants()
	{
		FreshGame.Run(typeof(BattleTests), nameof(DamageAndRates));
	}

	static void DamageAndRates()
	{
		FreshGame.LoadGameData();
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
		FreshGame.Run(typeof(BattleTests), nameof(CriticalMultiplier));
	}

	static void CriticalMultiplier()
	{
		FreshGame.LoadGameData();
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
}
