using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The character, wheel and shop jobs from the start: upgrade, buying a locked character, the
/// detail popup, the wheel, the shop (in-game and real-money items, restore), not-enough -> shop,
/// and what the save keeps of them; then the price rows and the wheel's weighted pick.
/// </summary>
public class ShopAndCharacterTests
{
	const string TapToStart = Start.TapToStart;
	const string ClaimDailyBonus = Start.ClaimDailyBonus;
	// The stage screen's GO (BUTTON_ID.GO) on the saved last stage, a battle stage: team select.
	const string ToTeamSelect = TapToStart + "; " + ClaimDailyBonus + "; event StageUIListener -1; frames 10";
	const string OpenShop = TapToStart + "; " + ClaimDailyBonus + "; event CashInfoUIListener Shop; frames 5";

	// A save after the story and the tutorial (the battle stage TEXAS_FARM_2 is next), the farmer
	// owned at level 1 and in the team, with the given coins and crystals.
	static string SaveAtTeamSelect(int coins, int crystals)
	{
		string xml = "<DATA version=\"1\">\n"
			+ "\t<Language>0</Language>\n\t<AccumulatedPayment>0</AccumulatedPayment>\n"
			+ "\t<LastClearedStageID>STAGE_EP1_TEXAS_FARM_1</LastClearedStageID>\n\t<LastStageID>STAGE_EP1_TEXAS_FARM_2</LastStageID>\n"
			+ "\t<LastEpisodeID>EPISODE_1</LastEpisodeID>\n\t<KakaoEventDate>0</KakaoEventDate>\n\t<DailyEventDate>0</DailyEventDate>\n"
			+ "\t<DailyEventCount>0</DailyEventCount>\n\t<IsBuyEpisodeTutorial>False</IsBuyEpisodeTutorial>\n\t<IsGambleTutorial>False</IsGambleTutorial>\n"
			+ "\t<IsFirstStart>False</IsFirstStart>\n\t<IsGetFaceBookReward>False</IsGetFaceBookReward>\n\t<IsUseRestore>False</IsUseRestore>\n"
			+ "\t<LCRankingAuthID></LCRankingAuthID>\n\t<LCRankingNickName></LCRankingNickName>\n"
			+ "\t<GameItemList>\n"
			+ "\t\t<Item>CURRENCY_COIN\t" + coins + "\t0\t0\t0\t0\t0\t0\t0\t0</Item>\n"
			+ "\t\t<Item>CURRENCY_CRYSTAL\t" + crystals + "\t0\t0\t0\t0\t0\t0\t0\t0</Item>\n"
			+ "\t\t<Item>ITEM_CHARACTER_LEVEL_FARMER\t1\t0\t0\t0\t0\t0\t0\t0\t0</Item>\n"
			+ "\t</GameItemList>\n\t<EpisodeStatusList>\n\t</EpisodeStatusList>\n"
			+ "\t<StageProgressList>\n"
			+ "\t\t<Item>STAGE_EP1_OPENING_NARRATIVE\t1\t1\t0\t100\tFalse\tTrue</Item>\n"
			+ "\t\t<Item>STAGE_EP1_TEXAS_FARM_1\t1\t1\t500\t90\tFalse\tTrue</Item>\n"
			+ "\t</StageProgressList>\n"
			+ "\t<SelectedPlayerCharacterList>\n\t\t<Item>PC_FARMER</Item>\n\t\t<Item></Item>\n\t\t<Item></Item>\n\t</SelectedPlayerCharacterList>\n"
			+ "</DATA>";
		string folder = Start.NewDataFolder();
		Start.WriteSave(folder, xml);
		return folder;
	}

	// What is left of a game item in the save: the added amounts less the subtracted ones.
	static int Remain(string save, string item)
	{
		string[] fields = Regex.Match(save, "<Item>" + item + "\t([^<]*)</Item>").Groups[1].Value.Split('\t');
		int[] amounts = fields.Select(int.Parse).ToArray();
		return amounts.Take(5).Sum() - amounts.Skip(5).Sum();
	}

	// The last shown value of a text, e.g. Shown(output, "m_TxtMoney") = "1,500".
	static string Shown(string output, string text)
	{
		return Regex.Matches(output, "\n *" + text + " \"([^\"]*)\"").Last().Groups[1].Value;
	}

	[Fact]
	public void UpgradingACharacterTakesTheNextLevelsPriceAndRaisesItsLevel()
	{
		string folder = SaveAtTeamSelect(6000, 25);

		string output = Start.Run(ToTeamSelect + "; event CharInfoUIListener LevelUp; frames 5; event UpgradeUIListener LevelUp; frames 60; "
			+ "event UpgradeUIListener LevelUp; frames 60; screen", folder);

		// Level 1 -> 2 costs the count-1 row (500, 2), 2 -> 3 the count-2 row (1000, 4); the daily bonus gave 500.
		string save = Start.ReadSave(folder);
		Assert.Equal(3, Remain(save, "ITEM_CHARACTER_LEVEL_FARMER"));
		Assert.Equal(6000 + 500 - 1500, Remain(save, "CURRENCY_COIN"));
		Assert.Equal(25 - 6, Remain(save, "CURRENCY_CRYSTAL"));
		Assert.Contains("GA Design event: Item:CharacterLevel:ITEM_CHARACTER_LEVEL_FARMER:3", output);
		Assert.Equal("LV. 3", Shown(output, "m_TextPCInfo6"));
		Assert.Equal("LV. 3  >>  4", Shown(output, "m_TxtPCInfos6"));
	}

	[Fact]
	public void AnUpgradeWithTooFewCoinsShowsNotEnoughWhichLeadsToTheShop()
	{
		string folder = SaveAtTeamSelect(0, 1);

		string output = Start.Run(ToTeamSelect + "; event CharInfoUIListener LevelUp; frames 5; event UpgradeUIListener LevelUp; frames 5; screen; "
			+ "event NotEnoughUIListener GetMoney; frames 5; screen", folder);

		string notEnough = output.Substring(output.IndexOf("UI_Popup_NotEnough(Clone)"));
		Assert.Contains("m_TxtError \"Not enough coins or crystals.\"", notEnough);
		Assert.Contains("\nShopUI(Clone)", notEnough);
		string save = Start.ReadSave(folder);
		Assert.Equal(1, Remain(save, "ITEM_CHARACTER_LEVEL_FARMER"));
		Assert.Equal(500, Remain(save, "CURRENCY_COIN"));
	}

	// The popup shows row 0's one price, and the buy takes that alone; with too little, not enough.
	[Theory]
	[InlineData(6000, true)]
	[InlineData(4000, false)]
	public void BuyingALockedCharacterTakesThePriceItsPopupShows(int coins, bool bought)
	{
		string folder = SaveAtTeamSelect(coins, 25);

		// The fourth cell is the florist, locked.
		string output = Start.Run(ToTeamSelect + "; event CharCell#3 CharacterBtn TouchEnd_MouseUp; frames 5; screen; event BuyPCUIListener BuyPC; frames 5; screen", folder);

		string popup = output.Substring(0, output.LastIndexOf("DataInitializer"));
		Assert.Equal("Florist", Shown(popup, "m_TextPCInfo0"));
		Assert.Equal("5000", Shown(popup, "m_TxtMoneyCost"));
		string save = Start.ReadSave(folder);
		Assert.Equal(bought ? 1 : 0, Remain(save, "ITEM_CHARACTER_LEVEL_FLOWERSHOP"));
		Assert.Equal(coins + 500 - (bought ? 5000 : 0), Remain(save, "CURRENCY_COIN"));
		Assert.Equal(25, Remain(save, "CURRENCY_CRYSTAL"));
		Assert.Equal(!bought, output.Substring(popup.Length).Contains("UI_Popup_NotEnough(Clone)"));
	}

	[Fact]
	public void TheDetailPopupShowsTheSelectedCharacter()
	{
		string output = Start.Run(ToTeamSelect + "; event CharUIListener Detail; frames 5; screen; event CharDetailUIListener 0; frames 5; screen", SaveAtTeamSelect(6000, 25));

		string detail = output.Substring(output.IndexOf("UI_CharDetail(Clone)"));
		Assert.Contains("m_TxtPCFullName \"THE FARMER\"", detail);
		Assert.Contains("m_TxtSkillFullName1 \"Scarecrow\"", detail);
		Assert.Contains("\n  CharacterSelect\n", output.Substring(output.LastIndexOf("DataInitializer")));
	}

	[Fact]
	public void ASwipeSpinsTheWheelTakesTheCostAndPaysThePrizeTimesTheMultiplier()
	{
		string folder = Start.NewDataFolder();

		// Cost 1000 x 2; a fast swipe across the wheel (its touch area is screen x 280-680, y 185-485).
		string output = Start.Run(TapToStart + "; " + ClaimDailyBonus + "; event CashInfoUIListener Gamble; frames 5; "
			+ "event CrystalExchangeUIListener CostUp; event CrystalExchangeUIListener CostUp; event CrystalExchangeUIListener CostDown; frames 5; screen; "
			+ "touch began 420 300; touch moved 520 300; touch ended 620 300; frames 600; screen", folder);

		Assert.Equal("2000", Shown(output, "m_TxtCostValue"));
		string prize = Regex.Match(output, "GA Design event: Lab:GambleResult:(coin|crystal)_([0-9]+)").Value;
		Assert.NotEqual("", prize);
		Match won = Regex.Match(prize, "(coin|crystal)_([0-9]+)");
		int amount = int.Parse(won.Groups[2].Value) * 2;
		string save = Start.ReadSave(folder);
		Assert.Equal(99999999 + 500 - 2000 + (won.Groups[1].Value == "coin" ? amount : 0), Remain(save, "CURRENCY_COIN"));
		Assert.Equal(99999999 + (won.Groups[1].Value == "crystal" ? amount : 0), Remain(save, "CURRENCY_CRYSTAL"));
	}

	[Fact]
	public void AnInGameShopItemIsPaidInCrystalsAndGivesItsCoins()
	{
		string folder = Start.NewDataFolder();

		// The third item: 5000 coins for 30 crystals.
		Start.Run(OpenShop + "; event ShopItem#2 0; event ShopUIListener Buy; frames 5", folder);

		string save = Start.ReadSave(folder);
		Assert.Equal(99999999 + 500 + 5000, Remain(save, "CURRENCY_COIN"));
		Assert.Equal(99999999 - 30, Remain(save, "CURRENCY_CRYSTAL"));
	}

	[Fact]
	public void ARealMoneyItemGoesToTheStoreWhichAnswersUnpaid()
	{
		string folder = Start.NewDataFolder();

		string output = Start.Run(OpenShop + "; event ShopItem#0 0; event ShopUIListener Buy; frames 5", folder);

		Assert.Contains("RRInappBillingPluginKit.BuyProduct coins_10000", output);
		Assert.Contains("GA Design event: InApp:Failed:IAP_COINS:purchase not paid", output);
		Assert.Equal(99999999 + 500, Remain(Start.ReadSave(folder), "CURRENCY_COIN"));
	}

	[Fact]
	public void RestoreRestoresNothing()
	{
		string folder = Start.NewDataFolder();

		string output = Start.Run(OpenShop + "; event ShopUIListener Restore; frames 5", folder);

		// The first restore is the automatic one of a player who never restored (UIController.Start).
		Assert.Equal(2, Regex.Matches(output, "RRInappBillingPluginKit.Restore\n").Count);
		Assert.Contains("<IsUseRestore>False</IsUseRestore>", Start.ReadSave(folder));
		Assert.Equal(0, Remain(Start.ReadSave(folder), "ITEM_COIN_DOUBLER"));
	}

	[Fact]
	public void TheWheelPicksEachPrizeAsOftenAsItsRatio()
	{
		FreshGame.Run(typeof(ShopAndCharacterTests), nameof(WheelOdds));
	}

	static void WheelOdds()
	{
		// The wheel of the popup that CashInfoUIListener's Gamble opens at the stage select.
		StartTheBuild(AndroidMarketType.GooglePlay);
		Program.Command("event CashInfoUIListener Gamble");
		SpinWheel wheel = ((CrystalExchangeUIListener)UnityEngine.Object.FindObjectsOfType(typeof(CrystalExchangeUIListener))[0]).m_SpinWheel;

		int[] counts = new int[8];
		for (int i = 0; i < 10000; i++)
		{
			counts[wheel.SetResult(100f)]++;
		}

		// The places' ratios in the table: 30, 20, 15, 10, 10, 8, 5, 2 of 100.
		float[] ratios = { 30, 20, 15, 10, 10, 8, 5, 2 };
		for (int place = 0; place < 8; place++)
		{
			Assert.InRange(counts[place], ratios[place] * 100 * 0.8, ratios[place] * 100 * 1.2);
		}
	}

	// Issue 9: in the T store build a real-money item ends in the store's failure callback while the
	// stand-in answers unpaid, and is granted once the test makes it answer paid. The game runs in a
	// load of its own: a new process's statics, with the market set before the start.
	[Fact]
	public void TheTStoreGrantsARealMoneyItemOnlyWhenItAnswersPaid()
	{
		FreshGame.Run(typeof(ShopAndCharacterTests), nameof(TStorePurchase));
	}

	static void TStorePurchase()
	{
		// CashInfoUIListener's Shop at the stage select, the first shop item (10000 coins for real
		// money), the shop's Buy, and Yes to the T store's confirmation.
		StartTheBuild(AndroidMarketType.TStore);
		Program.Command("event CashInfoUIListener Shop");
		Program.Command("frames 5");
		int coins = UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin);
		const string Buy = "event ShopItem 0; event ShopUIListener Buy; event YesNoPopupUIListener Yes; frames 5";

		string log = FreshGame.Commands(Buy);
		Assert.Equal(coins, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin));
		Assert.Contains("InappTStorePluginKit.BuyProduct coins_10000", log);
		Assert.Contains(" productFailed = purchase not paid", log);
		Assert.Contains("GA Design event: InApp:Failed:IAP_COINS:purchase not paid", log);

		InappTStorePluginKit.AnswerPaid = true;
		FreshGame.Commands(Buy);
		Assert.Equal(coins + 10000, UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin));
	}

	// That market's build started as the start does it, over a fresh data folder, through the
	// title's tap to the stage select.
	static void StartTheBuild(AndroidMarketType market)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Start.NewDataFolder());
		GameConstants.MarketType = market;
		FreshGame.StartTheBuild();
		FreshGame.Commands(TapToStart);
	}
}
