using System;
using Xunit;

/// <summary>
/// The event rewards (issue 11): the Kakao invite reward and the Naver Store first-start reward,
/// each in its own build (location or market set before the start), started twice over one save.
/// </summary>
public class EventRewardTests
{
	// A currency's row in the save: the key, then its amounts by GameItemAddReason (Obtain,
	// Purchase, Promotion, ...). Event rewards are Promotion.
	const string CoinPromotion = "<Item>CURRENCY_COIN\t99999999\t0\t";
	const string CrystalPromotion = "<Item>CURRENCY_CRYSTAL\t99999999\t0\t";

	static int Today
	{
		get { return DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day; }
	}

	[Fact]
	public void TheKakaoButtonPaysItsRewardOncePerDay()
	{
		string folder = Start.NewDataFolder();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);

		// EVENT_KAKAO in Data_EventReward: 1000 coins.
		FreshGame.Run(typeof(EventRewardTests), nameof(KakaoButton));
		string save = Start.ReadSave(folder);
		Assert.Contains(CoinPromotion + "1000\t", save);
		Assert.Contains("<KakaoEventDate>" + Today + "</KakaoEventDate>", save);

		// The same day again: nothing more.
		FreshGame.Run(typeof(EventRewardTests), nameof(KakaoButton));
		Assert.Contains(CoinPromotion + "1000\t", Start.ReadSave(folder));
	}

	[Fact]
	public void TheNaverStoreBuildPaysItsRewardOnTheFirstStartOnly()
	{
		string folder = Start.NewDataFolder();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);

		// EVENT_MARKET_NSTORE in Data_EventReward: 3000 coins and 10 crystals.
		FreshGame.Run(typeof(EventRewardTests), nameof(NaverStoreStart));
		string save = Start.ReadSave(folder);
		Assert.Contains(CoinPromotion + "3000\t", save);
		Assert.Contains(CrystalPromotion + "10\t", save);
		Assert.Contains("<IsFirstStart>False</IsFirstStart>", save);
		Assert.Contains("<IsUseRestore>True</IsUseRestore>", save);

		// The second start: nothing more.
		FreshGame.Run(typeof(EventRewardTests), nameof(NaverStoreStart));
		save = Start.ReadSave(folder);
		Assert.Contains(CoinPromotion + "3000\t", save);
		Assert.Contains(CrystalPromotion + "10\t", save);
	}

	// The Korean build at its title: the event flag on, as UIController.Start sets it within the
	// event's dates (April 2013), and the GameCenter button, which is the Kakao button there.
	static void KakaoButton()
	{
		GameConstants.Location = LocationType.KR;
		FreshGame.StartTheBuild();
		Program.Command("frames 100");
		UIController.Instance.m_TitleUIListener.m_IsKakaoEvent = true;
		Program.Command("event TitleUIListener GameCenter TouchEnd_MouseUp");
		Program.Command("frames 40");
	}

	static void NaverStoreStart()
	{
		GameConstants.MarketType = AndroidMarketType.NaverStore;
		FreshGame.StartTheBuild();
		Program.Command("frames 100");
	}

}
