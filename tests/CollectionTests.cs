using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 24 to 32: achievements, statistics, cards and heroes, events, popups and tabs, language,
/// sounds, scenery, cheats and links; then the rules they rest on.
/// </summary>
public class CollectionTests
{
	const string Intro = "i\tComic\t1\ni\tTutorial\t1\n";

	static void Taps(Game g, int n)
	{
		for (int i = 0; i < n; i++) g.Run("press TapArea", "release TapArea", "wait 0.1");
	}

	/// <summary>
	/// Taps ten times a second until the race (of the era or of the event) is won.
	/// </summary>
	static void Race(Game g)
	{
		EraManager e = EraManager.Instance;
		int laps = e.currentLevel + e.currentLevelHallow + e.currentLevelXmas;
		for (int i = 0; i < 250 && e.currentLevel + e.currentLevelHallow + e.currentLevelXmas == laps; i++) Taps(g, 1);
	}

	static string[] Texts(string name)
	{
		return Engine.SceneObjects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<UILabel>().text).ToArray();
	}

	static string Model(CarJumping car)
	{
		return car.car.name.Replace("(Clone)", "");
	}

	[Fact]
	public void AchievementTierFillsThenPaysAndShowsTheNext()
	{
		using (Game g = new Game()) {
			g.Run("click Tab3");
			Assert.Equal("no active object named AchieveRacesWonGet", g.Run("click AchieveRacesWonGet"));
			g.Run("click Tab0");
			Taps(g, 60);
			Assert.True(g.Shown("New3"));
			g.Run("click Tab3");
			Assert.False(g.Shown("New3"));
			Assert.EndsWith("/1K", g.Text("AchieveTotalGoldText"));
			int crystals = GameController.Instance.crystals;
			g.Run("click AchieveTotalGoldGet");
			Assert.Equal(crystals + 5, GameController.Instance.crystals);
			Assert.EndsWith("/100K", g.Text("AchieveTotalGoldText"));
			Assert.Equal("10", g.Text("AchieveTotalGoldReward"));
			Assert.False(g.Shown("AchieveTotalGoldGet"));
			Assert.True(g.Shown("AchieveTotalGoldDot1"));
		}
	}

	[Fact]
	public void StatisticsFollowThePlayAndAreSaved()
	{
		using (Game g = new Game()) {
			Taps(g, 40);
			g.Run("click Tab2");
			string[] values = Texts("StatValue");
			Assert.Equal(14, values.Length);
			int races = EraManager.Instance.currentLevel;
			Assert.True(races > 0);
			Assert.Equal(new[] { "40", races.ToString(), races.ToString() }, new[] { values[0], values[7], values[10] });
			Assert.Equal(UIController.Instance.MoneyParser(GameController.Instance.money), values[8]);
			g.Restart();
			g.Run("click Tab2");
			values = Texts("StatValue");
			Assert.Equal(new[] { "40", races.ToString(), races.ToString() }, new[] { values[0], values[7], values[10] });
		}
	}

	[Fact]
	public void CardsOpenGiveBonusesAndHeroesAreUpgradedAndChosen()
	{
		// The era's big boss on the second playthrough.
		using (Game g = new Game(prefs: Intro + "i\tcurrentLevel\t14354\n")) {
			Assert.Equal("54/55", g.Text("EraLaps"));
			g.Run("click Tab4", "click Card0");
			Assert.Equal("CardChooseHero does not respond", g.Run("click CardChooseHero"));
			g.Run("click CardInfoClose");
			Race(g);
			g.Run("wait 3.5");
			Assert.True(g.Shown("ChoicePanel"));
			g.Run("click Card4");
			Assert.Equal("Race speed +1%", g.Text("CardBonus4"));
			g.Run("click CardUnlockBonus", "wait 0.3");
			Assert.Equal(1.01f, GameController.Instance.playerBoost, 4);
			Assert.False(g.Shown("CardUnlockBonus"));
			g.Run("click CardInfoClose", "click Card0", "click CardChooseHero");
			Assert.Equal("+1%", g.Text("CardUpgradeText"));
			Assert.Equal(1, CardManager.Instance.bonuses[1]);
			g.Run("wait 0.3");
			Assert.Equal(1.01f, GameController.Instance.totalMpt, 4);
			Assert.Equal("W1Hero", Model(GameController.Instance.hero));
			g.Run("click ChooseHero3");
			Assert.False(g.Shown("ChoicePanel"));
			Assert.Equal("W3Hero", Model(GameController.Instance.hero));
			g.Restart();
			Assert.Equal("W3Hero", Model(GameController.Instance.hero));
			Assert.Equal(1.01f, GameController.Instance.playerBoost, 4);
		}
	}

	[Fact]
	public void EventSwapsCarsAndSceneryAndTheBackButtonReturns()
	{
		using (Game g = new Game()) {
			g.Run("click Halloween");
			Assert.True(GameController.Instance.isHallow);
			Assert.Equal("HalloweenHero", Model(GameController.Instance.hero));
			Assert.StartsWith("HalloweenEnemy", Model(GameController.Instance.enemy));
			Assert.Equal("HalloweenIcon", EraManager.Instance.currentEra.sprite2D.name);
			Assert.Equal("HalloweenGround", EraManager.Instance.layer1.sprite2D.name);
			Race(g);
			g.Run("wait 0.3");
			Assert.Equal("1/55", g.Text("EventLaps"));
			Assert.Equal(0, EraManager.Instance.currentLevel);
			g.Run("click BackFromEvent");
			Assert.False(g.Shown("BackFromEvent") || g.Shown("EventLaps"));
			Assert.Equal("W1Hero", Model(GameController.Instance.hero));
			Assert.Equal("Ground", EraManager.Instance.layer1.sprite2D.name);
			g.Run("click Christmas");
			Assert.True(GameController.Instance.isXmas);
			Assert.True(g.Shown("Snow"));
			Assert.Equal("ChristmasHero", Model(GameController.Instance.hero));
		}
	}

	[Fact]
	public void PopupPausesAndTabShowsItsPanel()
	{
		using (Game g = new Game()) {
			g.Run("click SettingsButton");
			Assert.True(g.Shown("SettingsPopup"));
			Assert.Equal(0, Time.timeScale);
			float x = GameController.Instance.enemy.transform.localPosition.x;
			g.Run("wait 1");
			Assert.Equal(x, GameController.Instance.enemy.transform.localPosition.x);
			g.Run("click SettingsPopupClose");
			Assert.False(g.Shown("SettingsPopup"));
			Assert.Equal(1, Time.timeScale);
			g.Run("click ShopButton");
			Assert.Equal(1, Time.timeScale);
			g.Run("click ShopPopupClose");
			UIController.Instance.ActivateNew(2, true);
			for (int i = 0; i < 2; i++) {
				g.Run("click Tab2");
				Assert.True(g.Shown("Panel2") && g.Shown("Tab2IconActive"));
				Assert.False(g.Shown("Panel0") || g.Shown("New2") || g.Shown("Tab0IconActive"));
				Assert.Equal("TabActive", Player.Find("Tab2").GetComponent<UI2DSprite>().sprite2D.name);
				Assert.Equal("TabPassive", Player.Find("Tab0").GetComponent<UI2DSprite>().sprite2D.name);
			}
		}
	}

	[Fact]
	public void LanguageSwitchesTextsAndBack()
	{
		using (Game g = new Game()) {
			g.Run("click SettingsButton", "click Russian", "click Russian");
			Assert.Equal("Бонусы", g.Text("Tab0Label"));
			Assert.True(g.Shown("RussianChosen"));
			Assert.False(g.Shown("EnglishChosen"));
			g.Run("click SettingsPopupClose", "click ShopButton");
			Assert.Equal("ПОДАРОК", g.Text("FreeChestTime"));
			Assert.Equal("БОНУС", g.Text("AdsChestTime"));
			// The chest labels are rewritten each second of game time, which the shop's pause stops.
			g.Run("click ShopPopupClose", "click SettingsButton", "click English", "click SettingsPopupClose", "wait 1", "click ShopButton");
			Assert.Equal("FREE", g.Text("FreeChestTime"));
			Assert.Equal("BONUS", g.Text("AdsChestTime"));
			Assert.Equal("Boosts", g.Text("Tab0Label"));
		}
	}

	static string[] OneShots()
	{
		return Engine.SceneObjects.Where(o => o.name.StartsWith("OneShotObject_")).Select(o => o.name).ToArray();
	}

	[Fact]
	public void SoundsPlayOnceUnlessEffectsAreOff()
	{
		using (Game g = new Game()) {
			g.Run("click Tab1");
			Assert.Equal(new[] { "OneShotObject_Tab" }, OneShots());
			Assert.Same(Player.Find("Sounds").transform, Player.Find("OneShotObject_Tab").transform.parent);
			g.Run("wait 0.6", "press TapArea");
			Assert.Equal(0.5f, Player.Find("OneShotObject_Tap").GetComponent<AudioSource>().volume);
			g.Run("release TapArea", "wait 0.6");
			Assert.Empty(OneShots());
			SoundPlayer.Instance.PlaySound(new AudioClip("Horn", 1));
			Assert.Empty(OneShots());
			g.Run("click SettingsButton", "click SoundEffects", "click SettingsPopupClose", "wait 0.6", "click Tab2");
			Assert.Empty(OneShots());
			g.Restart();
			g.Run("click Tab1", "press TapArea");
			Assert.Empty(OneShots());
		}
	}

	[Fact]
	public void ScenesMoveLayersCarsTextsAndPet()
	{
		using (Game g = new Game()) {
			UITexture layer = Player.Find("Layer2").GetComponent<UITexture>();
			float u = layer.uvRect.x;
			g.Run("wait 0.5");
			Assert.NotEqual(u, layer.uvRect.x);
			g.Run("wait 5");
			Assert.InRange(layer.uvRect.x, -1f, 1f);
			g.Run("press TapArea", "release TapArea", "wait 0.05");
			Assert.True(GameController.Instance.hero.car.GetComponent<TweenPosition>().enabled);
			Assert.True(g.Shown("Finger(Clone)"));
			UILabel text = Player.Find("TapText1").GetComponent<UILabel>();
			Assert.True(text.alpha > 0);
			g.Run("wait 1.5");
			Assert.Equal(0, text.alpha);
			Assert.Equal(150, text.transform.localPosition.y, 1);
			Assert.False(g.Shown("Finger(Clone)"));
			Assert.False(g.Shown("PetModel"));
			GameController.Instance.money = 10000;
			g.Run("wait 0.3", "click Tab1", "click Pet1Buy", "wait 0.1");
			Assert.True(g.Shown("PetModel"));
			float y = Player.Find("Pet").transform.localPosition.y;
			g.Run("wait 0.5");
			Assert.NotEqual(y, Player.Find("Pet").transform.localPosition.y);
		}
	}

	[Fact]
	public void CheatsJumpErasAndTheLinkOpens()
	{
		using (Game g = new Game()) {
			g.Run("click SettingsButton", "click CheatEraDown");
			Assert.Equal(0, EraManager.Instance.eraNum);
			g.Run("click CheatEraUp", "click SettingsPopupClose", "wait 8");
			Assert.Equal(1, EraManager.Instance.eraNum);
			Assert.Equal(55, EraManager.Instance.currentLevel);
			Assert.True(GameController.Instance.money > 30000);
			Assert.Equal("W2Hero", Model(GameController.Instance.hero));
			Assert.StartsWith("W2", Model(GameController.Instance.enemy));
			g.Run("click SettingsButton", "click CheatAllUp");
			Assert.Equal(2, EraManager.Instance.eraNum);
			Assert.Equal(101, GameController.Instance.upgrades[0].level);
			g.Run("click CheatAllDown");
			Assert.Equal(1, EraManager.Instance.eraNum);
			TextWriter out0 = Console.Out;
			StringWriter sw = new StringWriter();
			Console.SetOut(sw);
			try { g.Run("click RateUs"); } finally { Console.SetOut(out0); }
			Assert.Contains("OpenURL: https://play.google.com/store", sw.ToString());
		}
	}

	[Fact]
	public void AchievementTiersPayFiveCrystalsMoreEachUntilAllAreClaimed()
	{
		string prefs = Intro + "f\tachieve_level_RacesWon\t1000\nf\tachieve_level_BossesWon\t4\ni\tachieve_reward_BossesWon\t1\nf\tachieve_level_TimeInGame\t700\n";
		using (Game g = new Game(prefs: prefs)) {
			Assert.True(g.Shown("New3"));
			g.Run("click Tab3");
			Assert.Equal("Bosses won: 4/5", g.Text("AchieveBossesWonText"));
			Assert.Equal("10", g.Text("AchieveBossesWonReward"));
			Assert.True(g.Shown("AchieveBossesWonDot1"));
			Assert.False(g.Shown("AchieveBossesWonDot2") || g.Shown("AchieveBossesWonGet"));
			Assert.StartsWith("Time in game: 11:4", g.Text("AchieveTimeInGameText"));
			Assert.EndsWith("/10:00", g.Text("AchieveTimeInGameText"));
			for (int tier = 0; tier < 5; tier++) {
				Assert.Equal(((tier + 1) * 5).ToString(), g.Text("AchieveRacesWonReward"));
				g.Run("click AchieveRacesWonGet");
			}
			Assert.Equal(75, GameController.Instance.crystals);
			Assert.Equal("no active object named AchieveRacesWonGet", g.Run("click AchieveRacesWonGet"));
			Assert.Equal("Races won: 1000/1000", g.Text("AchieveRacesWonText"));
			Assert.Equal(1, Player.Find("AchieveRacesWonFill").GetComponent<UI2DSprite>().fillAmount);
			Assert.True(Enumerable.Range(1, 5).All(d => g.Shown("AchieveRacesWonDot" + d)));
			g.Restart();
			g.Run("click Tab3");
			Assert.False(g.Shown("AchieveRacesWonGet"));
			Assert.Equal("Races won: 1000/1000", g.Text("AchieveRacesWonText"));
			Assert.Equal(75, GameController.Instance.crystals);
		}
	}

	/// <summary>
	/// The rival's card: era * 5 + 1 or 2, + 3 the small boss, + 4 the boss; Halloween's rivals
	/// 101 to 104, Christmas's 106 to 109.
	/// </summary>
	[Theory]
	[InlineData(14355, "", 6, 7)]
	[InlineData(14365, "", 8, 8)]
	[InlineData(14431, "", 9, 9)]
	[InlineData(14300, "i\tIsHallow\t1\ni\tcurrentLevelHallow\t10\n", 103, 103)]
	[InlineData(14300, "i\tIsXmas\t1\n", 106, 107)]
	public void BeatenRivalOpensTheCardOfItsIndex(int level, string more, int first, int last)
	{
		using (Game g = new Game(prefs: Intro + "i\tcurrentLevel\t" + level + "\n" + more)) {
			int card = CardManager.Instance.currentEnemy;
			Assert.InRange(card, first, last);
			Assert.Equal(0, PlayerPrefs.GetInt("Card" + (card + 1)));
			Race(g);
			Assert.Equal(1, PlayerPrefs.GetInt("Card" + (card + 1)));
		}
	}

	static int[] Bonuses(Game g)
	{
		return Enumerable.Range(0, 5).Where(b => g.Shown("CardBonus" + b)).ToArray();
	}

	[Fact]
	public void CardBonusSlotsRaiseWhatTheyName()
	{
		// Rival cards 6 to 9 (types 1 to 4) are open; a car and a crit workshop are bought; hero 6
		// (card 25, slot 25 % 20 / 5 + 1 = 2) has an upgrade waiting.
		string prefs = Intro + "i\tcurrentLevel\t14300\ni\tCard7\t1\ni\tCard8\t1\ni\tCard9\t1\ni\tCard10\t1\n"
			+ "i\tLevel23\t1\ni\tLevel11\t50\ni\tCharUpgradesAvailable6\t1\n";
		using (Game g = new Game(prefs: prefs)) {
			GameController gc = GameController.Instance;
			float mpt = gc.totalMpt, mps = gc.totalMps, crit = StatisticsManager.Instance.statInfos[1].value;
			g.Run("click Tab4");
			for (int i = 6; i <= 9; i++) {
				g.Run("click Card" + i);
				Assert.Equal(new[] { i - 5 }, Bonuses(g));
				g.Run("click CardUnlockBonus", "click CardInfoClose");
			}
			Assert.Equal(new[] { 0, 1, 1, 1, 1 }, CardManager.Instance.bonuses);
			g.Run("click Card25");
			Assert.Equal(new[] { 0, 2 }, Bonuses(g));
			g.Run("click CardChooseHero", "wait 0.3");
			Assert.Equal(2, PlayerPrefs.GetInt("CardBonus2"));
			Assert.Equal(1, PlayerPrefs.GetInt("CharUpgradesLevel6"));
			Assert.Equal("W6Hero", Model(gc.hero));
			Assert.Equal(mpt * 1.01f, gc.totalMpt, 4);
			Assert.Equal(mps * 1.02f, gc.totalMps, 1);
			Assert.Equal(crit + 1, StatisticsManager.Instance.statInfos[1].value, 4);
			Assert.Equal(1.01f, gc.playerBoost, 4);
		}
	}

	[Theory]
	[InlineData("Halloween", "Hallow")]
	[InlineData("Christmas", "Xmas")]
	public void EventBossesComeAtLaps11And55AndLap55EndsIt(string name, string key)
	{
		using (Game g = new Game(prefs: Intro + "i\tIs" + key + "\t1\ni\tcurrentLevel" + key + "\t10\n")) {
			Assert.True(GameController.Instance.enemy.isSmallBoss);
			Assert.Equal(name + "MiniBoss", Model(GameController.Instance.enemy));
		}
		using (Game g = new Game(prefs: Intro + "i\tIs" + key + "\t1\ni\tcurrentLevel" + key + "\t54\n")) {
			Assert.True(GameController.Instance.enemy.isBigBoss);
			Assert.Equal(name + "Boss", Model(GameController.Instance.enemy));
			Race(g);
			Assert.False(GameController.Instance.isHallow || GameController.Instance.isXmas);
			Assert.Equal(0, EraManager.Instance.currentLevel + PlayerPrefs.GetInt("currentLevel" + key));
			Assert.Equal("W1Hero", Model(GameController.Instance.hero));
			g.Run("wait 1", "click " + name);
			Assert.False(GameController.Instance.isHallow || GameController.Instance.isXmas);
			Assert.StartsWith("23:59:", g.Text(name + "Time"));
			g.Restart();
			g.Run("click " + name);
			Assert.False(GameController.Instance.isHallow || GameController.Instance.isXmas);
			// A day away.
			g.Run("pause");
			PlayerPrefs.SetString("ClockStamp", (DateTime.UtcNow.Ticks - 86400 * TimeSpan.TicksPerSecond).ToString());
			g.Run("resume", "wait 0.1", "click " + name);
			Assert.True(GameController.Instance.isHallow || GameController.Instance.isXmas);
			Assert.Equal(0, PlayerPrefs.GetInt("currentLevel" + key));
		}
	}

	[Fact]
	public void LocalizedTextsFollowALanguageChangeShownOrHidden()
	{
		using (Game g = new Game(prefs: Intro + "i\tcurrentLevel\t14300\n")) {
			g.Run("click SettingsButton", "click Russian", "click SettingsPopupClose");
			Assert.Equal("Шанс крита 10% на 30 с", g.Text("SmallCritText"));
			Assert.Equal("Уровень 0", g.Text("SmallCritLevel"));
			g.Run("click Tab1");
			Assert.Equal("Доход офлайн 1 ч 0 мин", g.Text("GarageText"));
			g.Run("click Tab2");
			Assert.Equal("Всего тапов", Texts("StatName")[0]);
			g.Run("click Tab3");
			Assert.Equal("Выиграно гонок: 0/10", g.Text("AchieveRacesWonText"));
			Race(g);
			Assert.Equal("Выиграно гонок: 1/10", g.Text("AchieveRacesWonText"));
			g.Run("click Tab4", "click Card0");
			Assert.Equal("Карта героя", g.Text("CardBonus0"));
			g.Run("click SettingsButton", "click English", "click SettingsPopupClose");
			Assert.Equal("Hero card", g.Text("CardBonus0"));
			g.Run("click CardInfoClose", "click Tab3");
			Assert.Equal("Races won: 1/10", g.Text("AchieveRacesWonText"));
			g.Run("click Tab1");
			Assert.Equal("Offline income for 1 h 0 min", g.Text("GarageText"));
		}
	}
}
