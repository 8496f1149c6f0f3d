/*
 * Drives whole games through the Game harness to check racing: winning by taps against losing by
 * idling, small and big bosses that can be declined and called back, the golden rival, era changes
 * with their popups and interstitials, the final replay, and the crystal-paid teleport. Each test
 * builds a Game from saved prefs set to a level by At. It then issues scripted clicks, waits and
 * taps, and reads the managers, PlayerPrefs and shown objects. Each using block is a separate run
 * from its own prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Races, bosses, eras, the teleport.
/// </summary>
public class RaceTests
{
	/// <summary>
	/// Coins dropped at the finish (worth 300 each), not those of the taps.
	/// </summary>
	static int Coins()
	{
		// Counts scene objects named like coin clones whose CoinJump x is exactly 300, so a finish
		// drop of ten coins counts 10 while tap coins are left out.
		return Engine.SceneObjects.Count(o => o.name.StartsWith("Coin(") && o.GetComponent<CoinJump>().x == 300);
	}

	[Fact]
	public void TappingWinsTheRaceIdlingLosesIt()
	{
		// Starts one level before 14302; the race must advance the level, unlock the card after
		// the current enemy, and count one race and one won-race achievement.
		using (Game g = new Game(prefs: At(14301))) {
			int card = CardManager.Instance.currentEnemy;
			g.Race();
			Assert.Equal(14302, EraManager.Instance.currentLevel);
			// The card key is the enemy index plus one, e.g. enemy 4 gives Card5.
			Assert.Equal(1, PlayerPrefs.GetInt("Card" + (card + 1)));
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalRaces));
			Assert.Equal(1, PlayerPrefs.GetFloat("achieve_level_RacesWon"));
			// After 0.1 s exactly one finish coin lies on the scene; by 4 s it has been collected
			// and removed.
			g.Run("wait 0.1");
			Assert.Equal(1, Coins());
			float money = Gc.money;
			g.Run("wait 4");
			// The finish coin is worth 300, with the reward multiplier of 2 (tap coins pay 2 each).
			Assert.InRange(Gc.money - money, 600, 700);
			Assert.Equal(0, Coins());

			// Five more idle seconds start no second race and leave the level alone, while money
			// still grows by at least 120 beyond the finish reward.
			g.Run("wait 5");
			Assert.Equal(14302, EraManager.Instance.currentLevel);
			Assert.True(Gc.money >= money + 600 + 120);
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalRaces));
		}
	}

	[Fact]
	public void BossesComeEveryElevenLevelsAndCanBeDeclinedAndCalledBack()
	{
		// Level 10 meets a small boss on a 9000 track, three times the 3000 of the plain rival
		// that NoBoss swaps in.
		using (Game g = new Game(prefs: At(10))) {
			CarJumping rival = Gc.enemy;
			Assert.True(rival.isSmallBoss);
			Assert.Equal(9000, Gc.levelDistance);
			Assert.Equal("MiniBossIcon", UIController.Instance.bossIcon.sprite2D.name);
			g.Run("click NoBoss");
			Assert.False(rival.isSmallBoss);
			Assert.Equal(3000, Gc.levelDistance);
			Assert.True(g.Shown("GoBoss"));
			// A race won against the plain rival replays the level.
			g.Taps(30);
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalRaces));
			Assert.Equal(10, EraManager.Instance.currentLevel);
			g.Run("click GoBoss");
			Assert.True(rival.isSmallBoss);
			Assert.False(g.Shown("GoBoss"));
			// Only the race against the recalled boss moves on to level 11 and counts in
			// totalBosses.
			g.Race();
			Assert.Equal(11, EraManager.Instance.currentLevel);
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalBosses));
		}
		// Losing a boss shows the boss tutorial once and offers the boss again.
		using (Game g = new Game(prefs: At(54))) {
			Assert.True(Gc.enemy.isBigBoss);
			Assert.Equal(18000, Gc.levelDistance);
			g.Run("wait 20");
			Assert.True(g.Shown("BossTutorial"));
			Assert.True(g.Shown("GoBoss"));
			Assert.False(Gc.enemy.isBigBoss);
			g.Run("click BossTutorialClose");
			// After a restart the rival is still plain, and a second lost boss race leaves the
			// tutorial hidden.
			g.Restart();
			Assert.False(Gc.enemy.isBigBoss);
			g.Run("click GoBoss", "wait 20");
			Assert.False(g.Shown("BossTutorial"));
		}
	}

	[Fact]
	public void GoldenRivalPaysTenCoinsAndIsNotOfferedAgainAfterAFailure()
	{
		// Two fresh runs at level 50: idling 5 s marks the golden rival failed and shows the plain
		// icon, while a won race drops ten 300-value coins.
		using (Game g = new Game(prefs: At(50))) {
			g.Run("wait 5");
			CarJumping rival = Gc.enemy;
			Assert.True(rival.isGoldenFailed);
			Assert.False(rival.isGolden);
			Assert.Equal("RivalIcon", UIController.Instance.bossIcon.sprite2D.name);
		}
		using (Game g = new Game(prefs: At(50))) {
			g.Race();
			g.Run("wait 0.2");
			Assert.Equal(10, Coins());
		}
	}

	[Fact]
	public void FinishingAnEraOpensTheNextWithItsPopupAndLaps()
	{
		// Winning level 54 sets eraNum to 1, shows the popup and snow, shifts both era icons and
		// loads the W2Hero car.
		using (Game g = new Game(prefs: At(54))) {
			Assert.Equal("EraIcon1", Player.Find("EraCurrent").GetComponent<UI2DSprite>().sprite2D.name);
			g.Race();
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
			Assert.Equal("W2Hero(Clone)", Gc.hero.car.name);
		}
	}

	[Fact]
	public void LaterErasShowAnInterstitialAndTheLastStartsAReplay()
	{
		// 20 × 11 − 1 = 219 is the last level of era 2; after entering era 3 the interstitial must
		// appear between 1 and 2.1 s, not earlier.
		using (Game g = new Game(prefs: At(20 * 11 - 1))) {
			Assert.Equal(2, EraManager.Instance.eraNum);
			g.Race();
			Assert.Equal(3, EraManager.Instance.eraNum);
			g.Run("wait 1");
			Assert.DoesNotContain("Interstitial shown", g.Printed.ToString());
			g.Run("wait 1.1");
			Assert.Contains("Interstitial shown", g.Printed.ToString());
		}
		// Winning at 14299 wraps eraNum to 0 and raises replays to 2, showing the card tutorial,
		// and after 3.1 s the choice panel and planet button.
		using (Game g = new Game(prefs: At(14299))) {
			g.Race();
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
		// The extra pref line gives 10 crystals; one teleport spends them all, finishes the race,
		// counts it and moves level 3 to 4.
		using (Game g = new Game(prefs: At(3, "i\tcrystals\t10\n"))) {
			// Taps push the hero on; the finish dropped where the cars stand still meets it.
			g.Taps(15);
			g.Run("click TeleportBuy", "wait 0.02");
			Assert.Equal(0, Gc.crystals);
			Assert.Equal(4, EraManager.Instance.currentLevel);
			Assert.Equal(1, StatisticsManager.Instance.GetStat(StatisticsManager.Type.totalRaces));
			// With no crystals left a second purchase changes nothing; only a normal race reaches
			// level 5.
			g.Run("click TeleportBuy", "wait 0.02");
			Assert.Equal(4, EraManager.Instance.currentLevel);
			g.Race();
			Assert.Equal(5, EraManager.Instance.currentLevel);
		}
	}
}
