/*
 * Tests the upgrade cards, premium boosts, small abilities and the double-money video by starting
 * the game through Game on chosen prefs, sending the player's commands and checking
 * GameController's totals and the labels shown. Each test owns a Game in a using block, so its
 * prefs file is deleted and the console restored afterwards. Restart checks what survives a save
 * and reload. The static helpers Taps and Hold measure money paid and taps counted.
 * RewardBasedVideoAd.FailNext is set before a click to check that a failed video grants nothing.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Upgrades, premium cards, small abilities, cooldown by video, double money.
/// </summary>
public class UpgradeTests
{
	[Fact]
	public void UpgradeCardBuysOneTenOrMaxAndKeepsItsLevel()
	{
		using (Game g = new Game(prefs: Intro + "f\tmoney\t5000\n")) {
			// At level 0 TapBuy costs 10, taking 5000 to 4990; the next level is priced 10.7,
			// shown as 11.
			g.Run("click Tab1", "click TapBuy");
			Assert.Equal(4990f, Gc.money);
			Assert.Equal("Level 1", g.Text("TapLevel"));
			Assert.Equal("Money per tap: 2", g.Text("TapText"));
			Assert.Equal("11", g.Text("TapCost"));
			// x10: ten levels for 10.7 * (1 + 1.07 + ... + 1.07^9), and per tap 1 + 1.07^10.
			g.Run("click BuyX1");
			// 10.7 times 13.8164 (the ten powers of 1.07) is 147.84, shown rounded; the buy below
			// takes exactly that.
			Assert.Equal("148", g.Text("TapCost"));
			g.Run("click TapBuy");
			Assert.Equal(4990f - 147.84f, Gc.money, 1);
			Assert.Equal("Level 11", g.Text("TapLevel"));
			Assert.Equal("Money per tap: 3", g.Text("TapText"));
			// Max: as many levels as the money pays for, at the price shown.
			g.Run("click BuyX10");
			Upgrade tap = Gc.upgrades[0];
			// The price and level count are read before buying, because the purchase changes both.
			float money = Gc.money, price = tap.costMax;
			int levels = tap.levelsAvailable;
			Assert.True(levels > 10);
			g.Run("click TapBuy");
			Assert.Equal(money - price, Gc.money, 1);
			// Afterwards the money cannot cover a single level, so the card ignores the click.
			Assert.True(Gc.money < tap.cost);
			Assert.Equal("TapBuy does not respond", g.Run("click TapBuy"));
			string text = g.Text("TapText");
			// After the reload, level 11 plus the bought levels and the same per-tap text show
			// that the level was saved.
			g.Restart();
			g.Run("click Tab1");
			Assert.Equal("Level " + (11 + levels), g.Text("TapLevel"));
			Assert.Equal(text, g.Text("TapText"));
		}
	}

	[Fact]
	public void PremiumCardSpendsCrystalsAndStartsItsBoost()
	{
		using (Game g = new Game(prefs: Intro + "i\tcrystals\t30\n")) {
			// The buy spends 20 of the 30 crystals, and the wait lets the boost take effect.
			g.Run("click BigSpeedBuy", "wait 1");
			Assert.Equal(10, Gc.crystals);
			Assert.Equal(1.5f, Gc.speed2);
			Assert.True(g.Shown("SpeedEffect"));
			Assert.False(g.Shown("BigSpeedBuy"));
			// With 10 crystals left, GoldRainBuy ignores the click and nothing is spent.
			Assert.Equal("GoldRainBuy does not respond", g.Run("click GoldRainBuy"));
			Assert.Equal(10, Gc.crystals);
		}
	}

	[Fact]
	public void AbilityRunsThirtySecondsThenCoolsDownForHalfAnHour()
	{
		using (Game g = new Game(prefs: Intro + "i\tLevel5\t1\n")) {
			g.Run("click SmallSpeedButton", "wait 5");
			// Five seconds into the thirty-second ability about 25 are left; the range allows for
			// frame timing.
			Assert.InRange(int.Parse(g.Text("SmallSpeedTime")), 24, 26);
			Assert.Equal(1.151f, Gc.speed1, 3);
			// The time left is saved every 3 s; the restart's loading screen takes 3.5 s of its 4.
			g.Restart();
			Assert.Equal(1.151f, Gc.speed1, 3);
			g.Run("wait 30");
			Assert.Equal(1f, Gc.speed1);
			Assert.False(g.Shown("SmallSpeedButton"));
			// The cooldown counts from the click: 5 s, the restart's 4 s and 30 s leave 1761 of
			// 1800 s, a fill near 0.978.
			Assert.InRange(Player.Find("SmallSpeedShade").GetComponent<UI2DSprite>().fillAmount, 0.97f, 0.99f);
			// At 1769 s the shade is still up; 40 s more passes 1800.
			g.Run("wait 1730");
			Assert.True(g.Shown("SmallSpeedShade"));
			g.Run("wait 40");
			Assert.True(g.Shown("SmallSpeedButton"));
			Assert.False(g.Shown("SmallSpeedShade"));
		}
	}

	[Fact]
	public void ClickDuringCooldownOffersAVideoThatEndsIt()
	{
		using (Game g = new Game(prefs: Intro + "i\tLevel2\t1\n")) {
			g.Run("click SmallCritButton", "wait 31", "click SmallCritShade");
			// 31 s after the click, 1769 s of the half hour remain, shown as 29:29.
			Assert.StartsWith("29:2", g.Text("AbilityConfirmTime"));
			RewardBasedVideoAd.FailNext = true;
			g.Run("click AbilityConfirmYes");
			// The failed video closes the confirmation and leaves the cooldown running.
			Assert.False(g.Shown("AbilityConfirmYes"));
			Assert.False(g.Shown("SmallCritButton"));
			// The second video succeeds and ends the cooldown at once.
			g.Run("click SmallCritShade", "click AbilityConfirmYes");
			Assert.True(g.Shown("SmallCritButton"));
			Assert.False(g.Shown("SmallCritShade"));
		}
	}

	[Fact]
	public void DoubleMoneyDoublesIncomeForFifteenMinutesAfterTheVideo()
	{
		using (Game g = new Game(prefs: Intro + "i\tLevel23\t1\n")) {
			Assert.Equal(10f, Gc.totalMps, 3);
			RewardBasedVideoAd.FailNext = true;
			// The failed video leaves income at 10 and the button up.
			g.Run("click DoubleMoney", "click DoubleConfirmYes", "wait 1");
			Assert.Equal(10f, Gc.totalMps, 3);
			Assert.True(g.Shown("DoubleMoney"));
			g.Run("click DoubleMoney", "click DoubleConfirmYes", "wait 1");
			Assert.Equal(20f, Gc.totalMps, 3);
			Assert.False(g.Shown("DoubleMoney"));
			Assert.True(Player.Find("DoubleMoneyFill").GetComponent<UI2DSprite>().fillAmount > 0.99f);
			// The doubling survives a reload, and the 900 s wait passes its fifteen minutes.
			g.Restart();
			Assert.Equal(20f, Gc.totalMps, 3);
			g.Run("wait 900");
			Assert.Equal(10f, Gc.totalMps, 3);
			Assert.True(g.Shown("DoubleMoney"));
			Assert.False(g.Shown("DoubleMoneyActive"));
		}
	}

	// The rules these rest on.

	/// <summary>
	/// The first car (100, x1.12 a level, 100 levels) as the card prices it in max mode.
	/// </summary>
	[Theory]
	[InlineData(0, "1000", 100f, 1754.87f, 811.52f, 6)]
	[InlineData(2, "0", 125.44f, 2201.31f, 125.44f, 1)]
	[InlineData(97, "1e12", 5944950f, 104326351f, 20060639f, 3)]
	public void PricesForOneTenAndMax(int level, string money, float cost, float cost10, float costMax, int levels)
	{
		// First row: 100 · (1.12^10 − 1) / 0.12 = 1754.87 for ten levels; 1000 buys six for
		// 811.52, while seven would cost 1008.9. With no money the max price is one level; at
		// level 97 only three levels remain below the cap of 100.
		using (Game g = new Game(prefs: Intro + "i\tLevel23\t" + level + "\nf\tmoney\t" + money + "\n")) {
			g.Run("click Tab1", "click BuyX1", "click BuyX10");
			Upgrade car = Gc.carUpgrades[0];
			// Compared as ratios to four places, because the prices range from 100 to about 1e8.
			Assert.Equal(1f, car.cost / cost, 4);
			Assert.Equal(1f, car.cost10 / cost10, 4);
			Assert.Equal(1f, car.costMax / costMax, 4);
			Assert.Equal(levels, car.levelsAvailable);
		}
	}

	[Fact]
	public void LevelCapStopsTenAndMaxAndHidesTheButton()
	{
		using (Game g = new Game(prefs: Intro + "i\tLevel23\t95\nf\tmoney\t1e9\n")) {
			g.Run("click Tab1", "click BuyX1");
			// At level 95, ten levels would pass the cap of 100, so the x10 buy does not respond.
			Assert.Equal("Car1Buy does not respond", g.Run("click Car1Buy"));
			// Max mode buys the five levels left, and at the cap the button hides.
			g.Run("click BuyX10", "click Car1Buy");
			Assert.Equal(100, Gc.carUpgrades[0].level);
			Assert.False(g.Shown("Car1Buy"));
		}
	}

	/// <summary>
	/// The money that n automatic taps of 1 pay: more than n while a crit chance is on.
	/// </summary>
	static float Taps(int n)
	{
		float money = Gc.money;
		// TapMoney is called directly, so no press or coin is involved.
		for (int i = 0; i < n; i++) Gc.TapMoney();
		return Gc.money - money;
	}

	/// <summary>
	/// The taps counted while a finger stays down for two seconds.
	/// </summary>
	static int Hold(Game g)
	{
		int taps = StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalTaps);
		// The press counts one tap, and any auto taps while held add to it.
		g.Run("press TapArea", "wait 2", "release TapArea");
		return StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalTaps) - taps;
	}

	[Fact]
	public void SmallAbilitiesRaiseTheTotalsForThirtySeconds()
	{
		using (Game g = new Game(prefs: Intro + "i\tLevel2\t10\ni\tLevel3\t10\ni\tLevel4\t10\ni\tLevel5\t10\n")) {
			g.Run("click SmallCritButton", "click TapTapButton", "click MoneyMultButton", "click SmallSpeedButton", "wait 1");
			Assert.Equal(1.16f, Gc.speed1, 3);
			Assert.Equal(1.16f, Gc.playerBoost, 3);
			Assert.Equal(3.1f, Gc.moneySmallMultiplier, 3);
			// Crits pay twice, so 200 taps pay more than 200.
			Assert.True(Taps(200) > 200);
			// Held below the coins' floor: the auto taps spawn no coin, and nothing fails.
			Input.mousePosition = new Vector3(360, 0, 0);
			g.Run("press TapArea", "wait 10", "release TapArea");
			Assert.DoesNotContain("[Exception]", g.Printed.ToString());
			Input.mousePosition = new Vector3(360, 900, 0);
			// One own tap and an auto tap every 1/7 s.
			Assert.InRange(Hold(g), 13, 16);
			g.Run("wait 30");
			Assert.Equal(1f, Gc.speed1);
			Assert.Equal(1f, Gc.playerBoost);
			Assert.Equal(2f, Gc.moneySmallMultiplier);
			Assert.Equal(200f, Taps(200));
			// With no auto taps running, only the press counts.
			Assert.Equal(1, Hold(g));
		}
	}

	[Fact]
	public void PremiumBoostsWorkUntilTheyEnd()
	{
		using (Game g = new Game(prefs: Intro + "i\tcrystals\t80\n")) {
			g.Run("click GoldRainBuy", "wait 15");
			// 100 coins of 100, each paid with the reward multiplier of 2 (and a rival's coin).
			Assert.InRange(Gc.money, 20000f, 20500f);
			g.Run("click BigCritBuy", "click BigSpeedBuy", "click FiftyTapsBuy", "wait 1");
			// The four purchases use all 80 crystals.
			Assert.Equal(0, Gc.crystals);
			Assert.Equal(1.5f, Gc.playerBoost);
			Assert.True(Taps(200) > 200);
			// FiftyTaps adds auto taps, giving 19 to 22 over the two seconds held.
			Assert.InRange(Hold(g), 19, 22);
			// 900 s ends the fifteen-minute boosts, and each card shows again.
			g.Run("wait 900");
			Assert.Equal(1f, Gc.speed2);
			Assert.Equal(1f, Gc.playerBoost);
			Assert.Equal(200f, Taps(200));
			Assert.Equal(1, Hold(g));
			Assert.False(g.Shown("SpeedEffect"));
			Assert.True(g.Shown("BigCritBuy") && g.Shown("BigSpeedBuy") && g.Shown("FiftyTapsBuy"));
		}
	}

	[Fact]
	public void BoostLeftRunningResumesAfterARestart()
	{
		using (Game g = new Game(prefs: Intro + "i\tcrystals\t20\n")) {
			g.Run("click BigSpeedBuy", "wait 5");
			g.Restart();
			Assert.Equal(1.5f, Gc.speed2);
			Assert.True(g.Shown("SpeedEffect"));
			Assert.False(g.Shown("BigSpeedBuy"));
			// 15 min less the 5 s before the restart and the 0.5 s after its loading screen.
			g.Run("wait 885");
			Assert.Equal(1.5f, Gc.speed2);
			// The last 15 s pass the boost's end, and the card returns.
			g.Run("wait 15");
			Assert.Equal(1f, Gc.speed2);
			Assert.True(g.Shown("BigSpeedBuy"));
		}
	}
}
