/*
 * Plays the reward screens through the Game harness: chests, five crystals, the roulette, the
 * seven-day track, the professor, shop skins bought with shop currency, and the ads around them.
 * Most tests click through an offer, wait for the prize to be paid, then check money, crystals,
 * statistics and cooldown text. Setting RewardBasedVideoAd.FailNext makes the next video fail, so
 * a test can check that nothing is paid. Later tests seed prefs with clock values, cooldowns,
 * chances or currency to reach exact cases. Each pref line holds a type, a key and a value
 * separated by tabs; the types used here are i, f and s.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// The chests, five crystals, the roulette, the seven days, the professor, the
/// shop's lock items and the ads; then the rules they rest on.
/// </summary>
public class RewardTests
{
	/// <summary>
	/// Looks the wheel up on each use, so it returns the Roulette of the current run's scene.
	/// </summary>
	static Roulette Wheel => Player.Find("Roulette").GetComponent<Roulette>();

	/// <summary>
	/// Money paid: a lost race's small coin may land meanwhile.
	/// </summary>
	static void Paid(float expected, float before)
	{
		// Allows up to 500 over the expected sum, e.g. a 4500 prize passes with any gain from 4500
		// to 5000.
		Assert.InRange(Gc.money - before, expected, expected + 500);
	}

	[Fact]
	public void FreeChestPaysThenCoolsDown()
	{
		using (Game g = new Game()) {
			// The free chest shows 4.5K gold and 1 crystal; once paid it hides, the shop copy
			// ignores clicks, and a six-hour countdown drops a minute for every 60 s waited.
			g.Run("click FreeChestButton");
			Assert.Equal("4.5K", g.Text("PrizeBothGold"));
			Assert.Equal("1", g.Text("PrizeBothCrystals"));
			float before = Gc.money;
			g.Run("click GetPrize", "wait 4");
			Paid(4500, before);
			Assert.Equal(1, Gc.crystals);
			Assert.False(g.Shown("FreeChestButton"));
			Assert.Equal("ShopFreeChest does not respond", g.Run("click ShopButton", "click ShopFreeChest"));
			Assert.StartsWith("5:59:5", g.Text("FreeChestTime"));
			g.Run("wait 60");
			Assert.StartsWith("5:58:5", g.Text("FreeChestTime"));
		}
	}

	[Fact]
	public void VideoChestPaysAfterTheVideo()
	{
		using (Game g = new Game()) {
			g.Run("click ShopButton");
			Assert.Equal("BONUS", g.Text("AdsChestTime"));
			// The first confirm meets a failing video, so no prize menu opens; the second pays 15K
			// and 5 crystals and starts a two-hour cooldown.
			RewardBasedVideoAd.FailNext = true;
			g.Run("click ShopAdsChest", "click AdsChestConfirmYes");
			Assert.False(g.Shown("PrizeMenu"));
			g.Run("click ShopAdsChest");
			Assert.Equal("15K", g.Text("AdsChestMoney"));
			g.Run("click AdsChestConfirmYes");
			Assert.Equal("15K", g.Text("PrizeBothGold"));
			Assert.Equal("5", g.Text("PrizeBothCrystals"));
			float before = Gc.money;
			g.Run("click GetPrize", "wait 4");
			Paid(15000, before);
			Assert.Equal(5, Gc.crystals);
			Assert.StartsWith("1:59:5", g.Text("AdsChestTime"));
			Assert.Equal("ShopAdsChest does not respond", g.Run("click ShopAdsChest"));
		}
	}

	[Fact]
	public void FiveCrystalsAfterTheVideoThenAnHour()
	{
		using (Game g = new Game()) {
			// The five crystals are paid after the video; the countdown of under an hour then
			// keeps the confirm button hidden.
			g.Run("click FiveCrystals", "click FiveConfirmYes");
			Assert.Equal("5", g.Text("PrizeCrystalAmount"));
			g.Run("click GetPrize", "wait 4");
			Assert.Equal(5, Gc.crystals);
			Assert.StartsWith("59:5", g.Text("FiveCrystalsTime"));
			g.Run("click FiveCrystals");
			Assert.False(g.Shown("FiveConfirmYes"));
		}
	}

	[Fact]
	public void RouletteSpinsFreeForVideoAndForCrystals()
	{
		using (Game g = new Game(prefs: Intro + "f\tmoney\t1000\n")) {
			// The money prizes follow the multipliers of the moment the wheel opens.
			g.Run("click RouletteOpen", "click RouletteClose", "click Tab1", "click Common11Buy", "click RouletteOpen");
			Assert.Equal(UIController.Instance.MoneyParser(750 * 2 * Gc.globalPassiveBoost), g.Text("RoulettePrize1Amount"));
			Assert.NotEqual(1f, Gc.globalPassiveBoost);
			g.Run("click SpinFree", "wait 5");
			Assert.True(g.Shown("RoulettePrizeAmount"));
			Assert.StartsWith("3:59:5", g.Text("RouletteTime"));
			Assert.False(g.Shown("SpinFree"));
			// With no crystals SpinCrystals opens no prize; three added crystals later let it
			// spin, making three counted spins in the statistic and the achievement.
			g.Run("click RoulettePrizeClose", "click SpinCrystals", "wait 5");
			Assert.False(g.Shown("RoulettePrizePopup"));
			g.Run("click SpinVideo", "wait 5");
			Assert.True(g.Shown("RoulettePrizeAmount"));
			Gc.crystals += 3;
			g.Run("click RoulettePrizeClose", "click SpinCrystals", "wait 5");
			Assert.True(g.Shown("RoulettePrizeAmount"));
			Assert.Equal(3, StatisticsManager.Instance.GetStat(StatisticsManager.Type.rouletteTimes));
			Assert.Equal(3, PlayerPrefs.GetFloat("achieve_level_RouletteTaps"));
		}
	}

	[Fact]
	public void AWonSpinStaysBesideTheReadyFreeSpin()
	{
		using (Game g = new Game(prefs: Intro + "i\tcrystals\t3\n")) {
			// All chance goes to the spin prize, so the crystal spin wins a spin; with every
			// chance at 0 the free spin pays the first prize, and SpinFree stays shown because the
			// won spin remains.
			foreach (RoulettePrize p in Wheel.roulettePrizes) p.chance = p.type == RewardManager.RewardType.spin ? 100 : 0;
			g.Run("click RouletteOpen", "click SpinCrystals", "wait 5", "click RoulettePrizeClose");
			foreach (RoulettePrize p in Wheel.roulettePrizes) p.chance = 0;
			g.Run("click SpinFree", "wait 5");
			Assert.True(g.Shown("SpinFree"));
		}
	}

	[Fact]
	public void SevenDaysClaimThenWait()
	{
		using (Game g = new Game()) {
			g.Run("click SevenDaysButton", "click Day1Claim");
			Assert.Equal("4.5K", g.Text("PrizeBothGold"));
			g.Run("click GetPrize", "wait 4");
			Assert.Equal(1, Gc.crystals);
			Assert.True(g.Shown("Day1"));
			Assert.False(g.Shown("Day1Claim"));
			Assert.False(g.Shown("Day2Claim"));
		}
	}

	[Fact]
	public void ProfessorGivesHisPrizeAfterTheVideo()
	{
		using (Game g = new Game()) {
			for (int n = 0; n < 2; n++) {
				// Waits up to 320 s, a second at a time, for the professor; the first round's
				// video fails and pays nothing, and the second pays either 3 crystals or 13500
				// money.
				for (int s = 0; s < 320 && !g.Shown("Professor"); s++) g.Run("wait 1");
				g.Run("click Professor");
				string prize = g.Text("ProfessorPrizeAmount");
				float money = Gc.money;
				int crystals = Gc.crystals;
				RewardBasedVideoAd.FailNext = n == 0;
				g.Run("click ProfessorWatch", "wait 4");
				Assert.False(g.Shown("ProfessorWatch"));
				Assert.Equal(n, StatisticsManager.Instance.GetStat(StatisticsManager.Type.professorMoon));
				if (prize == "3") Assert.Equal(crystals + 3 * n, Gc.crystals);
				else Paid(13500 * n, money);
			}
		}
	}

	[Fact]
	public void ShopCurrencyBuysLocksAndIsSaved()
	{
		using (Game g = new Game()) {
			g.Run("click ShopButton", "click Skin2Buy");
			// Skin2 costs 3000; confirming with no currency keeps both the dialog and the lock.
			Assert.Equal("3000", g.Text("ShopLockPrice"));
			g.Run("click ShopLockYes");
			Assert.True(g.Shown("ShopLockDialog"));
			Assert.True(g.Shown("Skin2Lock"));
			// Three reward claims bring the currency to 4500; Skin2 takes 3000, and Skin1 through
			// SimpleLockYes leaves 1500. Both stay unlocked after a restart while Skin3 stays
			// locked.
			g.Run("click ShopLockNo", "click FreeCoins", "click RewardYes", "click VideoCoins", "click RewardYes", "click VideoCoins", "click RewardYes");
			Assert.Equal("4500", g.Text("ShopCurrency"));
			g.Run("click Skin2Buy", "click ShopLockYes", "click Skin1Buy", "click SimpleLockYes");
			Assert.Equal("1500", g.Text("ShopCurrency"));
			Assert.False(g.Shown("Skin1Lock") || g.Shown("Skin2Lock"));
			Assert.Equal("no active object named Skin2Buy", g.Run("click Skin2Buy"));
			g.Restart();
			g.Run("click ShopButton");
			Assert.Equal("1500", g.Text("ShopCurrency"));
			Assert.False(g.Shown("Skin1Lock") || g.Shown("Skin2Lock"));
			Assert.True(g.Shown("Skin3Lock"));
		}
	}

	[Fact]
	public void FailedVideosPayNothingLaterAndAdPopupShowsAnInterstitial()
	{
		using (Game g = new Game()) {
			// The shop's interstitial appears between 0.3 and 0.6 s after the shop opens.
			g.Run("click ShopButton", "wait 0.3");
			Assert.DoesNotContain("Interstitial shown", g.Printed.ToString());
			g.Run("wait 0.3");
			Assert.Contains("Interstitial shown", g.Printed.ToString());
			string[][] offers = {
				new[] { "click VideoCoins", "click RewardYes" }, new[] { "click Skin1Buy", "click SimpleLockYes" },
				new[] { "click ShopAdsChest", "click AdsChestConfirmYes" }, new[] { "click ShopPopupClose", "click RouletteOpen", "click SpinVideo" } };
			// Each offer runs with a failing video; afterwards no currency, skin, chest or spin
			// has been granted, while five crystals, whose video succeeds, still pays.
			foreach (string[] offer in offers) {
				RewardBasedVideoAd.FailNext = true;
				g.Run(offer);
			}
			g.Run("wait 5", "click RouletteClose", "click FiveCrystals", "click FiveConfirmYes");
			Assert.Equal("5", g.Text("PrizeCrystalAmount"));
			g.Run("click GetPrize", "wait 4", "click ShopButton");
			Assert.Equal(5, Gc.crystals);
			Assert.Equal("0", g.Text("ShopCurrency"));
			Assert.True(g.Shown("Skin1Lock"));
			Assert.Equal("BONUS", g.Text("AdsChestTime"));
			Assert.Equal(0, StatisticsManager.Instance.GetStat(StatisticsManager.Type.rouletteTimes));
		}
	}

	/// <summary>
	/// The clock runs on while the game is closed: a start some time after the last save finds
	/// each cooldown that short of the time away over (five crystals 1 h, video chest 2 h,
	/// roulette 4 h, free chest 6 h), and one ends while playing.
	/// </summary>
	[Fact]
	public void CooldownsRunOnTheSavedClock()
	{
		// 21590 s is 10 s short of six hours, so at the start every shorter cooldown has ended and
		// the free chest is 10 s from ready; the stamp sets the last save that far back in UTC
		// ticks.
		const int away = 21590;
		long stamp = DateTime.UtcNow.Ticks - away * TimeSpan.TicksPerSecond;
		string prefs = Intro + "f\tClockTime\t100000\ns\tClockStamp\t" + stamp + "\n";
		// Each cooldown key gets the same value as ClockTime, so the time away alone decides which
		// ones are over.
		foreach (string key in new[] { "FreeChestCD", "AdsChestCD", "FiveCrystalsCD", "RouletteCD" }) prefs += "f\t" + key + "\t100000\n";
		using (Game g = new Game(prefs: prefs)) {
			g.Run("click ShopButton");
			for (int s = 0; s <= 10; s += 10) {
				// At s = 0 the three shorter cooldowns show ready and the free chest does not;
				// after 10 s, 21600 is reached and the free chest button shows.
				Assert.Equal(away + s >= 3600, !g.Shown("FiveCrystalsShade"));
				Assert.Equal(away + s >= 7200, g.Shown("AdsChestLight"));
				Assert.Equal(away + s >= 14400, g.Shown("RouletteReady"));
				Assert.Equal(away + s >= 21600, g.Shown("FreeChestButton"));
				g.Run("wait 10");
			}
		}
	}

	/// <summary>
	/// Chances are percentages summed in list order; with all at 0 the first prize wins. The wheel
	/// stops at the prize's angle, which is shown and paid (a spin while the free one cools down).
	/// </summary>
	[Theory]
	[InlineData(-1, "1.5K")]
	[InlineData(1, "5")]
	[InlineData(4, "1")]
	public void RoulettePaysThePrizeItsChancesPick(int pick, string shown)
	{
		// RouletteCD 172800 keeps the free spin cooling down, and 3 crystals pay one crystal spin,
		// so a 5-crystal prize ends at exactly 3 − 3 + 5 = 5.
		using (Game g = new Game(prefs: Intro + "i\tcrystals\t3\nf\tRouletteCD\t172800\n")) {
			Roulette r = Wheel;
			// Pick −1 leaves every chance at 0, so index 0 is the expected winner.
			for (int i = 0; i < r.roulettePrizes.Count; i++) r.roulettePrizes[i].chance = i == pick ? 100 : 0;
			RoulettePrize won = r.roulettePrizes[Math.Max(pick, 0)];
			float money = Gc.money;
			g.Run("click RouletteOpen", "click SpinCrystals", "wait 5");
			Assert.Equal(shown, g.Text("RoulettePrizeAmount"));
			Assert.Equal(won.sprite, r.prizePic.sprite2D);
			// The wheel is sent four full turns, 1440°, plus the prize's angle.
			Assert.Equal(4 * 360 + won.angle, r.tr.to.z);
			if (won.type == RewardManager.RewardType.money) Paid(won.num, money);
			if (won.type == RewardManager.RewardType.crystals) Assert.Equal(5, Gc.crystals);
			g.Run("click RoulettePrizeClose");
			Assert.Equal(won.type == RewardManager.RewardType.spin, g.Shown("SpinFree"));
		}
	}

	/// <summary>
	/// A claim 23 h after the last opens the next day, scaled by the day; after day 7 the track
	/// starts again, and more than 36 h without a claim starts it over at day 1.
	/// </summary>
	[Theory]
	[InlineData(1, 24, 2, "7.5K", "5")]
	[InlineData(7, 24, 1, "4.5K", "1")]
	[InlineData(3, 37, 1, "4.5K", "1")]
	public void SevenDaysWrapAndReset(int daysPassed, int hoursAway, int day, string gold, string crystals)
	{
		// DailyLeft is ClockTime minus the hours away, e.g. 24 h gives 300000 − 86400 = 213600.
		string prefs = Intro + "f\tClockTime\t300000\nf\tDailyLeft\t" + (300000 - hoursAway * 3600) + "\ni\tDaysPassed\t" + daysPassed + "\n";
		using (Game g = new Game(prefs: prefs)) {
			g.Run("click SevenDaysButton");
			// Exactly one claim button shows; for day 2 the day 1 mark is shown, and for day 1 the
			// Day2 mark must be hidden.
			Assert.Equal(day, Enumerable.Range(1, 7).Single(d => g.Shown("Day" + d + "Claim")));
			Assert.Equal(day > 1, g.Shown("Day" + (day > 1 ? day - 1 : 2)));
			g.Run("click Day" + day + "Claim");
			Assert.Equal(gold, g.Text("PrizeBothGold"));
			Assert.Equal(crystals, g.Text("PrizeBothCrystals"));
			// The claimed day is stored, so DaysPassed 7 wraps to 1 and 37 h away resets it to 1.
			Assert.Equal(day, PlayerPrefs.GetInt("DaysPassed"));
		}
	}

	/// <summary>
	/// Shop prices grow along the list; each shop item bought adds a quarter of the base video
	/// reward (2000).
	/// </summary>
	[Fact]
	public void ShopPricesAndVideoRewardBonus()
	{
		using (Game g = new Game(prefs: Intro + "i\tshopcurrency\t10000\n")) {
			// With 10000 shop currency, one item raises the video reward from 2000 to 2500 and a
			// second raises it to 3000, which survives a restart; Skin3 costs 4750.
			g.Run("click ShopButton", "click Skin2Buy", "click ShopLockYes", "click VideoCoins");
			Assert.Equal("+2500", g.Text("RewardAmount"));
			g.Run("click RewardNo", "click Skin3Buy");
			Assert.Equal("4750", g.Text("ShopLockPrice"));
			g.Run("click ShopLockYes", "click VideoCoins");
			Assert.Equal("+3000", g.Text("RewardAmount"));
			g.Restart();
			g.Run("click ShopButton", "click VideoCoins");
			Assert.Equal("+3000", g.Text("RewardAmount"));
		}
	}
}
