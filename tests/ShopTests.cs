/*
 * Checks the garage, coin shop, rewarded video, shares, ads and leaderboard flows through the
 * scripted Game harness, whose output tags lines such as [store], [ad], [share] and [achievement].
 * Start seeds the random generator with 0 and logs in, optionally loading a prefs file that Prefs
 * writes to a temp path. Two Start calls on one file therefore show what the first session saved.
 * Purchases print unpaid unless a test sets Store.ApprovePurchases.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class ShopTests
{
	static Game Start(string prefs = null)
	{
		var game = new Game("--prefs", prefs);
		game.Call("UnityEngine.Random", "InitState", 0);
		game.Run("click Button_Login", "click Button_NameOK");
		return game;
	}

	static string Prefs(string lines)
	{
		string f = Path.GetTempFileName();
		// Spaces become tabs, so "CoinTotal 4000" is stored as a key and value separated by one
		// tab.
		File.WriteAllText(f, lines.Replace(' ', '\t'));
		return f;
	}

	[Fact]
	public void GarageSelectsOwnedCarsBuysWithCoinsSendsInAppCarsToTheStoreAndKeepsOwnership()
	{
		string prefs = Prefs("CoinTotal 4000\n"), s;
		using (var game = Start(prefs))
		{
			// Starting from 4000 coins, the first purchase leaves 500 and owns car 1. The second
			// leaves ownership at 0,1 and opens the shop popup, so car 2 was not bought.
			s = game.Run("click GarageCar_01", "click Button_BuyYes", "click GarageCar_02", "click Button_BuyYes", "show");
			Assert.Contains("[achievement] ACHIEVEMENT_ID_NEW_CAR", s);
			Assert.Contains("garage selected 1 owned 0,1\n", s);
			Assert.Contains("coins 500\n", s);
			Assert.Contains("panel shopPopUp", s);
			// Car 7 goes to the store as car_8 and stays unpaid, so it is not owned, and clicking
			// car 0 selects it. The garage lists car 7 at $0.99.
			s = game.Run("click Button_ShopClose", "click GarageCar_07", "click Button_BuyYes", "click GarageCar_00", "show");
			Assert.Contains("[store] purchase car_8: unpaid", s);
			Assert.Contains("garage selected 0 owned 0,1\n", s);
			Assert.Contains(" 7:$0.99 ", s);
		}
		// A second session on the same file keeps the cars and coins and must not repeat the
		// new-car achievement.
		using (var game = Start(prefs))
		{
			s = game.Run("show");
			Assert.Contains("owned 0,1\n", s);
			Assert.Contains("coins 500\n", s);
			Assert.DoesNotContain("[achievement]", game.Output);
		}
	}

	[Fact]
	public void CoinLabelCountsUpAndShopPaysVideoShareAndTweetRewardsOnce()
	{
		using var game = Start();
		game.Static("ShadeBlockAll", "Instance").ActivateShade();
		Assert.Contains("panel Shade", game.Run("show"));
		string s = game.Run("click Button_Shop", "click Shop_InApp1", "click Shop_VideoAd", "show");
		Assert.Contains("[store] purchase coin_pack_1: unpaid", s);
		Assert.DoesNotContain("panel Shade", s);
		// LabelCoin counts up toward the total: 10 right after the video reward, then 150 a second
		// later.
		Assert.Contains("label LabelCoin: 10\n", s);
		s = game.Run("wait 1", "show");
		Assert.Contains("label LabelCoin: 150\n", s);
		// Repeated share and tweet clicks pay only once each, taking the total from 150 to 330.
		// Both share sprites show 0.4 and their amount labels disappear, while the video amount
		// stays.
		s = game.Run("click Shop_FBShare", "click Shop_FBShare", "click Shop_Tweet", "click Shop_Tweet", "click Button_ShopClose", "click Button_Shop", "show");
		Assert.Contains("[share] facebook", s);
		Assert.Contains("[share] tweet", s);
		Assert.Contains("label LabelCoin_Shop: 330\n", s);
		Assert.Contains("sprite Shop_FBShare: Shop_FBShare 0.4", s);
		Assert.Contains("sprite Shop_Tweet: Shop_Tweet 0.4", s);
		Assert.DoesNotContain("Shop_FBShare_Amount", s);
		Assert.DoesNotContain("Shop_Tweet_Amount", s);
		Assert.Contains("Shop_VideoAd_Amount: 150", s);
		// A video closed before its reward pays nothing, and the next one pays only its own caller.
		game.SetStatic("GoogleMobileAds.Api.RewardBasedVideoAd", "ClosedBeforeReward", true);
		game.Run("click Shop_VideoAd");
		game.SetStatic("GoogleMobileAds.Api.RewardBasedVideoAd", "ClosedBeforeReward", false);
		game.Static("AdsManager", "Instance").RequestRewardedVideo();
		// 330 + 150 = 480, so the closed video paid nothing, and the new one paid once.
		Assert.Contains("label LabelCoin_Shop: 480\n", game.Run("click Shop_VideoAd", "wait 1", "show"));
	}

	[Fact]
	public void SignInAtStartLeaderboardButtonReportsTotalsAndShowsTheBoardAchievementReported()
	{
		using var game = Start(Prefs("TotalPoint 120\nTotalKill 3\n"));
		Assert.Contains("[sign-in] local player signed in", game.Output);
		// Ninety seconds of racing ends the race before the leaderboard button reports both saved
		// totals and opens the kill board.
		string s = game.Run("click Button_Race", "wait 90", "click Button_Leaderboard");
		Assert.Contains("[achievement] ACHIEVEMENT_ID_START_PLAYING", s);
		Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID_POINT 120\n", s);
		Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID_KILL 3\n", s);
		Assert.Matches("leaderboard. show YOUR_LEADERBOARD_ID_KILL: .*POINT 120, .*KILL 3", s);
	}

	[Fact]
	public void BannerAtStartRewardedVideoInShopInterstitialsAtGameOverAndReturnToMenu()
	{
		using var game = Start();
		Assert.Contains("[ad] banner ADMOB_BANNER_AD_UNIT_ID shown", game.Output);
		string s = game.Run("click Button_Shop", "click Shop_VideoAd", "click Shop_VideoAd", "click Button_ShopClose", "click Button_Race", "wait 90");
		// Each video click shows one rewarded ad. The game-open interstitial appears only after
		// returning to the menu, not at game over.
		Assert.Equal(2, Regex.Matches(s, "rewarded ADMOB_REWARDED_VIDEO_AD_UNIT_ID shown").Count);
		Assert.Contains("[ad] interstitial ADMOB_GAME_OVER_INTERSTITIAL_AD_UNIT_ID shown", s);
		Assert.DoesNotContain("GAME_OPEN", s);
		Assert.Contains("[ad] interstitial ADMOB_GAME_OPEN_INTERSTITIAL_AD_UNIT_ID shown", game.Run("click Button_ReturnMenu", "wait 0.1"));
	}

	[Fact]
	public void CoinSpendIsRefusedWhenShortAndAllowedForTheWholeTotal()
	{
		using var game = new Game();
		// One coin short is refused and leaves 3500, while spending exactly the whole total is
		// allowed and leaves 0.
		game.Call("CoinManager", "GainCoin", 3500);
		Assert.False(game.Call("CoinManager", "SpendCoin", 3501));
		Assert.Equal(3500, game.Static("CoinManager", "coinTotal"));
		Assert.True(game.Call("CoinManager", "SpendCoin", 3500));
		Assert.Equal(0, game.Static("CoinManager", "coinTotal"));
	}

	[Fact]
	public void ApprovedPurchasePaysItsCoinPackOrGivesItsInAppCar()
	{
		using var game = Start();
		game.SetStatic("Store", "ApprovePurchases", true);
		// With purchases approved, coin_pack_1 brings the coins to 50000, and car_8 makes car 7
		// owned and selected.
		string s = game.Run("click Button_Shop", "click Shop_InApp1", "click Button_ShopClose", "click GarageCar_07", "click Button_BuyYes", "show");
		Assert.Contains("[store] purchase coin_pack_1: paid", s);
		Assert.Contains("coins 50000\n", s);
		Assert.Contains("[store] purchase car_8: paid", s);
		Assert.Contains("garage selected 7 owned 0,7\n", s);
	}
}
