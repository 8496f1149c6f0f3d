using System;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Taps, passive income, offline earnings.
/// </summary>
public class MoneyTests
{
	static string Away(double seconds, string more = "")
	{
		// The clock was last saved `seconds` ago, when the game was at 200000 s.
		return Intro + "f\tGlobalTime\t200000\nf\tClockTime\t200000\ns\tClockStamp\t"
			+ DateTime.UtcNow.AddSeconds(-seconds).Ticks + "\n" + more;
	}

	[Fact]
	public void TapPaysShowsCountsAndDropsACoinThatPaysOnArrival()
	{
		using (Game g = new Game()) {
			g.Run("press TapArea", "release TapArea");
			Assert.Equal(1f, Gc.money);
			Assert.Equal("1", g.Text("TapText1"));
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalTaps));
			Assert.Single(Engine.SceneObjects, o => o.name.StartsWith("Coin("));
			g.Run("wait 3.5");
			// The coin pays 1 with the reward multiplier of 2.
			Assert.Equal(3f, Gc.money);
			Assert.DoesNotContain(Engine.SceneObjects, o => o.name.StartsWith("Coin("));
		}
	}

	[Fact]
	public void CriticalTapPaysAndShowsTwice()
	{
		// BigCrit's 10% chance: taps until one pays twice the money per tap of 1.
		using (Game g = new Game(prefs: Intro + "i\tcrystals\t20\n")) {
			g.Run("click BigCritBuy", "wait 1");
			int n = 0;
			float paid = 0;
			while (paid != 2 && n++ < 50) {
				float money = Gc.money;
				g.Run("press TapArea", "release TapArea");
				paid = Gc.money - money;
			}
			Assert.Equal(2f, paid);
			UILabel text = Player.Find("TapText" + ((n - 1) % 5 + 1)).GetComponent<UILabel>();
			Assert.Equal("2", text.text);
			Assert.Equal(70, text.fontSize);
		}
	}

	[Fact]
	public void PassiveIncomeGrowsEachSecondWithTheSpeedBoost()
	{
		using (Game g = new Game(prefs: Intro + "i\tLevel23\t1\ni\tcrystals\t20\n")) {
			// The first car shows 10 MPS.
			g.Run("click Tab1");
			Assert.Equal("10 MPS", g.Text("Car1Text"));
			float start = Gc.money;
			g.Run("wait 2");
			Assert.Equal(start + 20, Gc.money, 1);
			Assert.Equal("10", g.Text("IncomeText1"));
			g.Run("click Tab0", "click BigSpeedBuy", "wait 1");
			start = Gc.money;
			g.Run("wait 1");
			Assert.Equal(start + 15, Gc.money, 1);
		}
	}

	[Fact]
	public void OfflineEarningsOfferThreeWaysToCollect()
	{
		// 1000 s away: 1000 / 30 * 60 = 1980, shown with the multiplier of 2.
		using (Game g = new Game(prefs: Away(1000, "i\tcrystals\t5\n"))) {
			Assert.Equal("3.96K", g.Text("OfflineX1Amount"));
			Assert.Equal("7.92K", g.Text("OfflineX2Amount"));
			Assert.Equal("11.88K", g.Text("OfflineX3Amount"));
			g.Run("click OfflineX3");
			Assert.Equal(11880f, Gc.money);
			Assert.Equal(2, Gc.crystals);
			Assert.False(g.Shown("OfflinePopup"));
		}
		using (Game g = new Game(prefs: Away(1000))) {
			g.Run("click OfflineX2");
			Assert.Equal(7920f, Gc.money);
			// The video's own break pays nothing; a later absence of 160 s does.
			Assert.False(g.Shown("OfflinePopup"));
			g.Run("pause");
			PlayerPrefs.SetString("ClockStamp", DateTime.UtcNow.AddSeconds(-160).Ticks.ToString());
			g.Run("resume", "wait 0.2");
			Assert.Equal("600", g.Text("OfflineX1Amount"));
		}
		using (Game g = new Game(prefs: Away(1000))) {
			GoogleMobileAds.Api.RewardBasedVideoAd.FailNext = true;
			g.Run("click OfflineX2");
			Assert.Equal(3960f, Gc.money);
		}
		using (Game g = new Game(prefs: Away(1000))) {
			g.Run("click OfflineX3");
			Assert.Equal(3960f, Gc.money);
		}
	}

	[Fact]
	public void OfflineEarningsHaveAMinimumAndACap()
	{
		using (Game g = new Game(prefs: Away(100))) {
			Assert.False(g.Shown("OfflinePopup"));
		}
		using (Game g = new Game(prefs: Away(200).Replace("i\tTutorial\t1\n", ""))) {
			Assert.False(g.Shown("OfflinePopup"));
		}
		// At most 1 h plus 1 min per level of the garage: 3660 s at level 1; the garage earns no
		// income of its own.
		using (Game g = new Game(prefs: Away(100000, "i\tLevel19\t1\n"))) {
			Assert.Equal(0, Gc.totalMps);
			g.Run("click OfflineX1");
			Assert.Equal(3660 / 30 * 60 * 2, Gc.money, 0);
		}
	}
}
