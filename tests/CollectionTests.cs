/*
 * Each test builds a fresh Game, optionally from a saved-preferences string made with At or Intro.
 * It drives the game with text commands through Run (click, wait, press, release, pause, resume)
 * and with Taps, Race and Restart. It then checks labels and visibility on screen together with
 * state read from Gc and from singletons such as EraManager.Instance and CardManager.Instance.
 * Restart comes before a second read to show that a value survives being reloaded. When a click
 * finds no active object, or the object does not respond, Run returns a message instead of
 * failing, and tests assert on that text to prove a button is hidden or inert.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Achievements, statistics, cards and heroes, events, popups and tabs, language,
/// sounds, scenery, cheats and links; then the rules they rest on.
/// </summary>
public class CollectionTests
{
	/// <summary>
	/// Returns the label text of every active object with that name, in the order SceneObjects
	/// gives. The statistics test indexes rows by this order, and inactive copies are left out so
	/// they do not shift the indexes.
	/// </summary>
	static string[] Texts(string name)
	{
		return Engine.SceneObjects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<UILabel>().text).ToArray();
	}

	/// <summary>
	/// Instantiated copies carry a "(Clone)" suffix, and stripping it lets a spawned car compare
	/// equal to a model name such as W1Hero.
	/// </summary>
	static string Model(CarJumping car)
	{
		return car.car.name.Replace("(Clone)", "");
	}

	[Fact]
	public void AchievementTierFillsThenPaysAndShowsTheNext()
	{
		using (Game g = new Game()) {
			g.Run("click Tab3");
			// No tier has been reached yet, so the claim button is inactive and Run reports that
			// rather than clicking it.
			Assert.Equal("no active object named AchieveRacesWonGet", g.Run("click AchieveRacesWonGet"));
			g.Run("click Tab0");
			// Sixty taps are expected to earn enough gold for the first total-gold tier, which
			// lights New3 until the achievements tab is opened.
			g.Taps(60);
			Assert.True(g.Shown("New3"));
			g.Run("click Tab3");
			Assert.False(g.Shown("New3"));
			Assert.EndsWith("/1K", g.Text("AchieveTotalGoldText"));
			int crystals = Gc.crystals;
			g.Run("click AchieveTotalGoldGet");
			// The first tier pays 5 crystals. The goal then moves from 1K to 100K, the reward
			// label shows the next tier's 10, and Dot1 marks the claimed tier.
			Assert.Equal(crystals + 5, Gc.crystals);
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
			g.Taps(40);
			g.Run("click Tab2");
			// Fourteen rows are expected. Row 0 holds the 40 taps, rows 7 and 10 both equal
			// currentLevel on a fresh game, and row 8 is the money as MoneyParser formats it.
			string[] values = Texts("StatValue");
			Assert.Equal(14, values.Length);
			int races = EraManager.Instance.currentLevel;
			Assert.True(races > 0);
			Assert.Equal(new[] { "40", races.ToString(), races.ToString() }, new[] { values[0], values[7], values[10] });
			Assert.Equal(UIController.Instance.MoneyParser(Gc.money), values[8]);
			// The same three rows must come back after a restart.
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
		using (Game g = new Game(prefs: At(14354))) {
			Assert.Equal("54/55", g.Text("EraLaps"));
			g.Run("click Tab4", "click Card0");
			// The hero's choose button is present but inert before the race is won, so Run reports
			// that it does not respond.
			Assert.Equal("CardChooseHero does not respond", g.Run("click CardChooseHero"));
			g.Run("click CardInfoClose");
			g.Race();
			// The choice panel is checked only after 3.5 s of game time following the won boss
			// race.
			g.Run("wait 3.5");
			Assert.True(g.Shown("ChoicePanel"));
			g.Run("click Card4");
			Assert.Equal("Race speed +1%", g.Text("CardBonus4"));
			// Card 4's bonus reads "Race speed +1%", so after unlocking it playerBoost moves from
			// 1 to 1.01 (checked to four decimals once 0.3 s has passed), and the unlock button
			// disappears.
			g.Run("click CardUnlockBonus", "wait 0.3");
			Assert.Equal(1.01f, Gc.playerBoost, 4);
			Assert.False(g.Shown("CardUnlockBonus"));
			g.Run("click CardInfoClose", "click Card0", "click CardChooseHero");
			Assert.Equal("+1%", g.Text("CardUpgradeText"));
			// Choosing hero card 0 puts one level into bonus slot 1, and totalMpt then reads 1.01.
			Assert.Equal(1, CardManager.Instance.bonuses[1]);
			g.Run("wait 0.3");
			Assert.Equal(1.01f, Gc.totalMpt, 4);
			Assert.Equal("W1Hero", Model(Gc.hero));
			// ChooseHero3 closes the panel and swaps in W3Hero, and both the hero and the boost
			// must survive Restart.
			g.Run("click ChooseHero3");
			Assert.False(g.Shown("ChoicePanel"));
			Assert.Equal("W3Hero", Model(Gc.hero));
			g.Restart();
			Assert.Equal("W3Hero", Model(Gc.hero));
			Assert.Equal(1.01f, Gc.playerBoost, 4);
		}
	}

	[Fact]
	public void EventSwapsCarsAndSceneryAndTheBackButtonReturns()
	{
		using (Game g = new Game()) {
			g.Run("click Halloween");
			Assert.True(Gc.isHallow);
			Assert.Equal("HalloweenHero", Model(Gc.hero));
			Assert.StartsWith("HalloweenEnemy", Model(Gc.enemy));
			Assert.Equal("HalloweenIcon", EraManager.Instance.currentEra.sprite2D.name);
			Assert.Equal("HalloweenGround", EraManager.Instance.layer1.sprite2D.name);
			g.Race();
			g.Run("wait 0.3");
			// After one event race EventLaps shows 1/55 while the era's currentLevel stays 0, so
			// event laps are counted apart from the era.
			Assert.Equal("1/55", g.Text("EventLaps"));
			Assert.Equal(0, EraManager.Instance.currentLevel);
			// Leaving the event restores the era's hero and ground sprite. Christmas then also
			// shows the Snow object.
			g.Run("click BackFromEvent");
			Assert.False(g.Shown("BackFromEvent") || g.Shown("EventLaps"));
			Assert.Equal("W1Hero", Model(Gc.hero));
			Assert.Equal("Ground", EraManager.Instance.layer1.sprite2D.name);
			g.Run("click Christmas");
			Assert.True(Gc.isXmas);
			Assert.True(g.Shown("Snow"));
			Assert.Equal("ChristmasHero", Model(Gc.hero));
		}
	}

	[Fact]
	public void PopupPausesAndTabShowsItsPanel()
	{
		using (Game g = new Game()) {
			g.Run("click SettingsButton");
			Assert.True(g.Shown("SettingsPopup"));
			// With the settings popup open, timeScale is 0 and the rival's x does not change over
			// a one-second wait.
			Assert.Equal(0, Time.timeScale);
			float x = Gc.enemy.transform.localPosition.x;
			g.Run("wait 1");
			Assert.Equal(x, Gc.enemy.transform.localPosition.x);
			g.Run("click SettingsPopupClose");
			Assert.False(g.Shown("SettingsPopup"));
			Assert.Equal(1, Time.timeScale);
			g.Run("click ShopButton");
			Assert.Equal(1, Time.timeScale);
			g.Run("click ShopPopupClose");
			// ActivateNew(2, true) shows the New2 marker, so the loop can check that opening Tab2
			// hides it. The second pass clicks the already active tab and expects the same state.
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
			// The second click on the language already chosen must keep Russian selected.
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

	/// <summary>
	/// Lists scene objects whose name starts with OneShotObject_, such as OneShotObject_Tab after a
	/// tab click. The sound test reads an empty list as no such sound present.
	/// </summary>
	static string[] OneShots()
	{
		return Engine.SceneObjects.Where(o => o.name.StartsWith("OneShotObject_")).Select(o => o.name).ToArray();
	}

	[Fact]
	public void SoundsPlayOnceUnlessEffectsAreOff()
	{
		using (Game g = new Game()) {
			g.Run("click Tab1");
			// A single tab click gives exactly one such object, and it is placed under the Sounds
			// object.
			Assert.Equal(new[] { "OneShotObject_Tab" }, OneShots());
			Assert.Same(Player.Find("Sounds").transform, Player.Find("OneShotObject_Tab").transform.parent);
			g.Run("wait 0.6", "press TapArea");
			// The tap sound plays at volume 0.5, and 0.6 s after release every one-shot object is
			// gone.
			Assert.Equal(0.5f, Player.Find("OneShotObject_Tap").GetComponent<AudioSource>().volume);
			g.Run("release TapArea", "wait 0.6");
			Assert.Empty(OneShots());
			SoundPlayer.Instance.PlaySound(new AudioClip("Horn", 1));
			Assert.Empty(OneShots());
			// Clicking SoundEffects in settings turns effects off. Later tab clicks, and taps
			// after Restart, then create no one-shot objects, so the setting is saved.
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
			// Layer2's uvRect.x changes as time passes, yet after 5.5 s it is still within -1 to
			// 1.
			UITexture layer = Player.Find("Layer2").GetComponent<UITexture>();
			float u = layer.uvRect.x;
			g.Run("wait 0.5");
			Assert.NotEqual(u, layer.uvRect.x);
			g.Run("wait 5");
			Assert.InRange(layer.uvRect.x, -1f, 1f);
			// A tap starts the hero car's TweenPosition and spawns a Finger copy. Within 1.5 s
			// TapText1 fades to alpha 0 and the finger is gone.
			g.Run("press TapArea", "release TapArea", "wait 0.05");
			Assert.True(Gc.hero.car.GetComponent<TweenPosition>().enabled);
			Assert.True(g.Shown("Finger(Clone)"));
			UILabel text = Player.Find("TapText1").GetComponent<UILabel>();
			Assert.True(text.alpha > 0);
			g.Run("wait 1.5");
			Assert.Equal(0, text.alpha);
			Assert.False(g.Shown("Finger(Clone)"));
			Assert.False(g.Shown("PetModel"));
			// Money is set to 10000 so Pet1Buy is affordable. The bought pet's local y then
			// changes within 0.5 s.
			Gc.money = 10000;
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
			// CheatEraDown at era 0 leaves it at 0. CheatEraUp moves to era 1, and 8 s later
			// currentLevel is 55, with W2 cars and more than 30000 money.
			g.Run("click SettingsButton", "click CheatEraDown");
			Assert.Equal(0, EraManager.Instance.eraNum);
			g.Run("click CheatEraUp", "click SettingsPopupClose", "wait 8");
			Assert.Equal(1, EraManager.Instance.eraNum);
			Assert.Equal(55, EraManager.Instance.currentLevel);
			Assert.True(Gc.money > 30000);
			Assert.Equal("W2Hero", Model(Gc.hero));
			Assert.StartsWith("W2", Model(Gc.enemy));
			// CheatAllUp reaches era 2 with the first upgrade at level 101, while CheatAllDown
			// goes back one era only.
			g.Run("click SettingsButton", "click CheatAllUp");
			Assert.Equal(2, EraManager.Instance.eraNum);
			Assert.Equal(101, Gc.upgrades[0].level);
			g.Run("click CheatAllDown");
			Assert.Equal(1, EraManager.Instance.eraNum);
			// Console.Out is swapped for a StringWriter to catch the OpenURL line. The finally
			// block puts it back so that a failed click cannot leave later output captured.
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
		// The saved time in game of 700 s is 11:40, shown against a 10:00 goal. Only "11:4" is
		// checked, so the last digit may move as game time runs.
		string prefs = Intro + "f\tachieve_level_RacesWon\t1000\nf\tachieve_level_TimeInGame\t700\n";
		using (Game g = new Game(prefs: prefs)) {
			g.Run("click Tab3");
			Assert.StartsWith("Time in game: 11:4", g.Text("AchieveTimeInGameText"));
			Assert.EndsWith("/10:00", g.Text("AchieveTimeInGameText"));
			// With 1000 races won, all five tiers can be claimed at once. Payouts of 5, 10, 15, 20
			// and 25 add up to 75 crystals, and after that the button is gone.
			for (int tier = 0; tier < 5; tier++) g.Run("click AchieveRacesWonGet");
			Assert.Equal(75, Gc.crystals);
			Assert.Equal("no active object named AchieveRacesWonGet", g.Run("click AchieveRacesWonGet"));
			Assert.Equal("Races won: 1000/1000", g.Text("AchieveRacesWonText"));
			// The fill stays full and all five dots show. After Restart the button must stay
			// hidden and the crystals must still be 75.
			Assert.Equal(1, Player.Find("AchieveRacesWonFill").GetComponent<UI2DSprite>().fillAmount);
			Assert.True(Enumerable.Range(1, 5).All(d => g.Shown("AchieveRacesWonDot" + d)));
			g.Restart();
			g.Run("click Tab3");
			Assert.False(g.Shown("AchieveRacesWonGet"));
			Assert.Equal("Races won: 1000/1000", g.Text("AchieveRacesWonText"));
			Assert.Equal(75, Gc.crystals);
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
		// The rival's card index must fall in the given range for that saved level. Winning sets
		// the saved flag one key higher, so card 6 is stored as Card7.
		using (Game g = new Game(prefs: At(level, more))) {
			int card = CardManager.Instance.currentEnemy;
			Assert.InRange(card, first, last);
			Assert.Equal(0, PlayerPrefs.GetInt("Card" + (card + 1)));
			g.Race();
			Assert.Equal(1, PlayerPrefs.GetInt("Card" + (card + 1)));
		}
	}

	/// <summary>
	/// Returns the CardBonus slots, 0 to 4, that are visible on the open card.
	/// </summary>
	static int[] Bonuses(Game g)
	{
		return Enumerable.Range(0, 5).Where(b => g.Shown("CardBonus" + b)).ToArray();
	}

	[Fact]
	public void CardBonusSlotsRaiseWhatTheyName()
	{
		// Rival cards 6 to 9 (types 1 to 4) are open; a car and a crit workshop are bought; hero 6
		// (card 25, slot 25 % 20 / 5 + 1 = 2) has an upgrade waiting.
		string prefs = At(14300, "i\tCard7\t1\ni\tCard8\t1\ni\tCard9\t1\ni\tCard10\t1\n"
			+ "i\tLevel23\t1\ni\tLevel11\t50\ni\tCharUpgradesAvailable6\t1\n");
		using (Game g = new Game(prefs: prefs)) {
			// The totals are read before any card is used, so the later checks compare against
			// them as ratios.
			float mpt = Gc.totalMpt, mps = Gc.totalMps, crit = StatisticsManager.Instance.statInfos[1].value;
			g.Run("click Tab4");
			// Rival card i shows only slot i - 5, from card 6 with slot 1 up to card 9 with slot
			// 4. Unlocking all four leaves one level in each of slots 1 to 4.
			for (int i = 6; i <= 9; i++) {
				g.Run("click Card" + i);
				Assert.Equal(new[] { i - 5 }, Bonuses(g));
				g.Run("click CardUnlockBonus", "click CardInfoClose");
			}
			Assert.Equal(new[] { 0, 1, 1, 1, 1 }, CardManager.Instance.bonuses);
			// Hero card 25 shows slots 0 and 2. Choosing it adds a second level to slot 2 (saved
			// as CardBonus2 = 2) and uses hero 6's waiting upgrade.
			g.Run("click Card25");
			Assert.Equal(new[] { 0, 2 }, Bonuses(g));
			g.Run("click CardChooseHero", "wait 0.3");
			Assert.Equal(2, PlayerPrefs.GetInt("CardBonus2"));
			Assert.Equal(1, PlayerPrefs.GetInt("CharUpgradesLevel6"));
			Assert.Equal("W6Hero", Model(Gc.hero));
			// The totals match the slot levels: totalMpt ×1.01 for one level, totalMps ×1.02 for
			// two (checked to one decimal), one point more on statInfos[1], and playerBoost 1.01.
			Assert.Equal(mpt * 1.01f, Gc.totalMpt, 4);
			Assert.Equal(mps * 1.02f, Gc.totalMps, 1);
			Assert.Equal(crit + 1, StatisticsManager.Instance.statInfos[1].value, 4);
			Assert.Equal(1.01f, Gc.playerBoost, 4);
		}
	}

	[Theory]
	[InlineData("Halloween", "Hallow")]
	[InlineData("Christmas", "Xmas")]
	public void EventBossesComeAtLaps11And55AndLap55EndsIt(string name, string key)
	{
		// A saved event lap of 10 brings the small boss for lap 11, and a saved lap of 54 brings
		// the big boss for lap 55.
		using (Game g = new Game(prefs: Intro + "i\tIs" + key + "\t1\ni\tcurrentLevel" + key + "\t10\n")) {
			Assert.True(Gc.enemy.isSmallBoss);
			Assert.Equal(name + "MiniBoss", Model(Gc.enemy));
		}
		using (Game g = new Game(prefs: Intro + "i\tIs" + key + "\t1\ni\tcurrentLevel" + key + "\t54\n")) {
			Assert.True(Gc.enemy.isBigBoss);
			Assert.Equal(name + "Boss", Model(Gc.enemy));
			// Beating the lap-55 boss ends the event: both flags clear, the era level and the
			// saved event lap add up to 0, and W1Hero returns. Clicking the event then shows a
			// countdown starting at 23:59: instead of starting it, and this still holds after
			// Restart.
			g.Race();
			Assert.False(Gc.isHallow || Gc.isXmas);
			Assert.Equal(0, EraManager.Instance.currentLevel + PlayerPrefs.GetInt("currentLevel" + key));
			Assert.Equal("W1Hero", Model(Gc.hero));
			g.Run("wait 1", "click " + name);
			Assert.False(Gc.isHallow || Gc.isXmas);
			Assert.StartsWith("23:59:", g.Text(name + "Time"));
			g.Restart();
			g.Run("click " + name);
			Assert.False(Gc.isHallow || Gc.isXmas);
			// A day away.
			g.Run("pause");
			// ClockStamp is rewritten between pause and resume. After that, clicking the event
			// starts it again with its saved lap at 0.
			PlayerPrefs.SetString("ClockStamp", (DateTime.UtcNow.Ticks - 86400 * TimeSpan.TicksPerSecond).ToString());
			g.Run("resume", "wait 0.1", "click " + name);
			Assert.True(Gc.isHallow || Gc.isXmas);
			Assert.Equal(0, PlayerPrefs.GetInt("currentLevel" + key));
		}
	}

	[Fact]
	public void LocalizedTextsFollowALanguageChangeShownOrHidden()
	{
		using (Game g = new Game()) {
			// Texts on panels not yet opened must also follow the change, including the garage
			// text and the achievement line. The achievement line also updates after a race won in
			// Russian, and it is rewritten when English is chosen again.
			g.Run("click SettingsButton", "click Russian", "click SettingsPopupClose");
			Assert.Equal("Шанс крита 10% на 30 с", g.Text("SmallCritText"));
			Assert.Equal("Уровень 0", g.Text("SmallCritLevel"));
			g.Run("click Tab1");
			Assert.Equal("Доход офлайн 1 ч 0 мин", g.Text("GarageText"));
			g.Run("click Tab3");
			Assert.Equal("Выиграно гонок: 0/10", g.Text("AchieveRacesWonText"));
			g.Race();
			Assert.Equal("Выиграно гонок: 1/10", g.Text("AchieveRacesWonText"));
			g.Run("click SettingsButton", "click English", "click SettingsPopupClose");
			Assert.Equal("Races won: 1/10", g.Text("AchieveRacesWonText"));
			g.Run("click Tab1");
			Assert.Equal("Offline income for 1 h 0 min", g.Text("GarageText"));
		}
	}
}
