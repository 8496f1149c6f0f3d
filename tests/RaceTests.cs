using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 7 to 10: races, bosses, eras, the teleport.
/// </summary>
public class RaceTests
{
	static string At(int level, string more = "")
	{
		return "i\tComic\t1\ni\tTutorial\t1\ni\tcurrentLevel\t" + level + "\n" + more;
	}

	/// <summary>
	/// Taps ten times a second until the level changes or a boss is lost.
	/// </summary>
	static void Race(Game g)
	{
		int level = EraManager.Instance.currentLevel;
		for (int i = 0; i < 250 && EraManager.Instance.currentLevel == level && !g.Shown("GoBoss"); i++)
			g.Run("press TapArea", "release TapArea", "wait 0.1");
	}

	/// <summary>
	/// Coins dropped at the finish (worth 300 each), not those of the taps.
	/// </summary>
	static int Coins()
	{
		return Engine.SceneObjects.Count(o => o.name.StartsWith("Coin(") && o.GetComponent<CoinJump>().x == 300);
	}

	[Fact]
	public void TappingWinsTheRaceIdlingLosesIt()
	{
		using (Game g = new Game(prefs: At(14301))) {
			CarJumping rival = GameController.Instance.enemy;
			int card = CardManager.Instance.currentEnemy;
			Race(g);
			Assert.Equal(14302, EraManager.Instance.currentLevel);
			Assert.Equal(1, PlayerPrefs.GetInt("Card" + (card + 1)));
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalRaces));
			Assert.Equal(1, PlayerPrefs.GetFloat("achieve_level_RacesWon"));
			g.Run("wait 0.1");
			Assert.Equal(1, Coins());
			float money = GameController.Instance.money;
			g.Run("wait 4");
			// The finish coin is worth 300, with the reward multiplier of 2 (tap coins pay 2 each).
			Assert.InRange(GameController.Instance.money - money, 600, 700);
			Assert.Equal(0, Coins());

			g.Run("wait 5");
			Assert.Equal(14302, EraManager.Instance.currentLevel);
			Assert.True(GameController.Instance.money >= money + 600 + 120);
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalRaces));
		}
	}

	[Fact]
	public void BossesComeEveryElevenLevelsAndCanBeDeclinedAndCalledBack()
	{
		using (Game g = new Game(prefs: At(10))) {
			CarJumping rival = GameController.Instance.enemy;
			Assert.True(rival.isSmallBoss);
			Assert.Equal(9000, GameController.Instance.levelDistance);
			Assert.Equal("MiniBossIcon", UIController.Instance.bossIcon.sprite2D.name);
			g.Run("click NoBoss");
			Assert.False(rival.isSmallBoss);
			Assert.Equal(3000, GameController.Instance.levelDistance);
			Assert.True(g.Shown("GoBoss"));
			Race(g);
			Assert.Equal(10, EraManager.Instance.currentLevel);
			g.Run("click GoBoss");
			Assert.True(rival.isSmallBoss);
			Assert.False(g.Shown("GoBoss"));
			Race(g);
			Assert.Equal(11, EraManager.Instance.currentLevel);
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalBosses));
		}
		// Losing a boss shows the boss tutorial once and offers the boss again.
		using (Game g = new Game(prefs: At(54))) {
			Assert.True(GameController.Instance.enemy.isBigBoss);
			Assert.Equal(18000, GameController.Instance.levelDistance);
			g.Run("wait 20");
			Assert.True(g.Shown("BossTutorial"));
			Assert.True(g.Shown("GoBoss"));
			Assert.False(GameController.Instance.enemy.isBigBoss);
			g.Run("click BossTutorialClose");
			g.Restart();
			Assert.False(GameController.Instance.enemy.isBigBoss);
			g.Run("click GoBoss", "wait 20");
			Assert.False(g.Shown("BossTutorial"));
		}
	}

	[Theory]
	[InlineData(9, false, false, false)]
	[InlineData(21, true, false, false)]
	[InlineData(54, false, true, false)]
	[InlineData(50, false, false, true)]
	[InlineData(14300 + 54, false, true, false)]
	[InlineData(14300 + 50, false, false, true)]
	public void RivalKindFollowsTheLevel(int level, bool small, bool big, bool golden)
	{
		using (Game g = new Game(prefs: At(level))) {
			CarJumping rival = GameController.Instance.enemy;
			Assert.Equal(small, rival.isSmallBoss);
			Assert.Equal(big, rival.isBigBoss);
			Assert.Equal(golden, rival.isGolden);
		}
	}

	[Fact]
	public void GoldenRivalPaysTenCoinsAndIsNotOfferedAgainAfterAFailure()
	{
		using (Game g = new Game(prefs: At(50))) {
			g.Run("wait 5");
			CarJumping rival = GameController.Instance.enemy;
			Assert.True(rival.isGoldenFailed);
			Assert.False(rival.isGolden);
			Assert.Equal("RivalIcon", UIController.Instance.bossIcon.sprite2D.name);
		}
		using (Game g = new Game(prefs: At(50))) {
			Race(g);
			g.Run("wait 0.2");
			Assert.Equal(10, Coins());
		}
	}

	[Fact]
	public void FinishingAnEraOpensTheNextWithItsPopupAndLaps()
	{
		using (Game g = new Game(prefs: At(54))) {
			Assert.Equal("EraIcon1", Player.Find("EraCurrent").GetComponent<UI2DSprite>().sprite2D.name);
			Race(g);
			Assert.Equal(1, EraManager.Instance.eraNum);
			Assert.True(g.Shown("NewEraPopup"));
			Assert.True(g.Shown("Snow"));
			Assert.Equal("EraIcon2", Player.Find("EraCurrent").GetComponent<UI2DSprite>().sprite2D.name);
			Assert.Equal("EraIcon3", Player.Find("EraNext").GetComponent<UI2DSprite>().sprite2D.name);
			Assert.Equal(1, PlayerPrefs.GetFloat("achieve_level_ErasOpened"));
			// Era 1 runs from group 5 to 12 of 11 laps: 77 laps.
			Assert.Equal(77, EraManager.Instance.LapsPerEra());
			g.Run("wait 0.3");
			Assert.Equal("0/77", g.Text("EraLaps"));
			Assert.Equal("W2Hero(Clone)", GameController.Instance.hero.car.name);
		}
	}

	[Fact]
	public void EraThresholdsPlaceSavedLapsInTheirEra()
	{
		using (Game g = new Game(prefs: At(54))) Assert.Equal(0, EraManager.Instance.eraNum);
		using (Game g = new Game(prefs: At(55))) Assert.Equal(1, EraManager.Instance.eraNum);
		using (Game g = new Game(prefs: At(14299))) {
			Assert.Equal(19, EraManager.Instance.eraNum);
			Assert.Equal(7700, EraManager.Instance.LapsPerEra());
		}
		using (Game g = new Game(prefs: At(14300 + 55))) {
			Assert.Equal(2, EraManager.Instance.replays);
			Assert.Equal(1, EraManager.Instance.eraNum);
		}
	}

	[Fact]
	public void LaterErasShowAnInterstitialAndTheLastStartsAReplay()
	{
		using (Game g = new Game(prefs: At(20 * 11 - 1))) {
			Assert.Equal(2, EraManager.Instance.eraNum);
			Race(g);
			Assert.Equal(3, EraManager.Instance.eraNum);
			g.Run("wait 1");
			Assert.DoesNotContain("Interstitial shown", g.Printed.ToString());
			g.Run("wait 1.1");
			Assert.Contains("Interstitial shown", g.Printed.ToString());
		}
		using (Game g = new Game(prefs: At(14299))) {
			Race(g);
			Assert.Equal(0, EraManager.Instance.eraNum);
			Assert.Equal(2, EraManager.Instance.replays);
			Assert.True(g.Shown("CardTutorial"));
			Assert.True(g.Shown("New1"));
			g.Run("wait 3.1");
			Assert.True(g.Shown("ChoicePanel"));
			Assert.True(g.Shown("PlanetButton"));
		}
	}

	[Fact]
	public void TeleportBringsTheFinishToTheCars()
	{
		using (Game g = new Game(prefs: At(3, "i\tcrystals\t10\n"))) {
			// Taps push the hero on; the finish dropped where the cars stand still meets it.
			for (int i = 0; i < 15; i++) g.Run("press TapArea", "release TapArea", "wait 0.1");
			g.Run("click TeleportBuy", "wait 0.02");
			Assert.Equal(0, GameController.Instance.crystals);
			Assert.Equal(4, EraManager.Instance.currentLevel);
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalRaces));
			g.Run("click TeleportBuy", "wait 0.02");
			Assert.Equal(4, EraManager.Instance.currentLevel);
			Race(g);
			Assert.Equal(5, EraManager.Instance.currentLevel);
		}
	}
}
