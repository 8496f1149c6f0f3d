/*
 * Builds the statistics table, the achievements, the card collection with its info window and hero
 * choice, and then the hud's race display, events, settings, pet, tutorial and comic.
 * BuildCollection fills panels 2, 3 and 4, the Statistics, Achievements and Cards tabs, so
 * BuildTabs must run first. BuildScreen wires the boss buttons to the finish line's MoveFinish and
 * the event buttons to the EraManager, so it needs BuildRace and BuildEras to have run. Templates
 * such as the stat row and the card info window are built without a parent and turned into prefabs
 * with Engine.MakePrefab.
 */
using GameToolkit.Localization;
using UnityEngine;
using static Kit;

/// <summary>
/// Scene 1: statistics, achievements, cards and heroes, and the rest of the screen: comic,
/// tutorial, boss and era displays, events, settings, cheats and links, the pet.
/// </summary>
public static partial class Scenes
{
	static void BuildCollection()
	{
		StatisticsManager sm = Add<StatisticsManager>("StatisticsManager", root);
		// One English and Russian pair per statistic; their order is the order of textAssets.
		string[][] stats = {
			new[] { "Total taps", "Всего тапов" }, new[] { "Crit chance", "Шанс крита" }, new[] { "Speed bonus", "Бонус скорости" },
			new[] { "Money per tap", "Денег за тап" }, new[] { "Chests opened", "Открыто сундуков" }, new[] { "Professor gifts", "Подарки профессора" },
			new[] { "Cards found", "Найдено карт" }, new[] { "Max level", "Лучший уровень" }, new[] { "Gold earned", "Заработано золота" },
			new[] { "Crystals earned", "Заработано кристаллов" }, new[] { "Races won", "Выиграно гонок" }, new[] { "Bosses won", "Побеждено боссов" },
			new[] { "Roulette spins", "Вращений рулетки" }, new[] { "Time in game", "Время в игре" } };
		sm.textAssets = Many(stats.Length, i => (LocalizedAssetBase)Text(stats[i][0], stats[i][1]));
		// The row template is 40 high, with a localized name, a value label and a UIDragScrollView
		// so that dragging on a row scrolls the table; its prefab goes to the manager's statPrefab
		// field, set by name.
		GameObject row = Obj("StatRow", (GameObject)null);
		row.AddComponent<UIWidget>().height = 40;
		StatPanel sp = row.AddComponent<StatPanel>();
		sp.statName = Label("StatName", row);
		sp.statName.gameObject.AddComponent<LocalizedTextBehaviour>();
		sp.statValue = Label("StatValue", row);
		row.AddComponent<UIDragScrollView>();
		SetPrivate(sm, "statPrefab", Engine.MakePrefab(row));
		sm.par = Add<UITable>("StatTable", panels[2]);

		AchieveManager am = Add<AchieveManager>("AchieveManager", root);
		// Each kind has five thresholds in rising order, matched by the five dots each achievement
		// gets below.
		var kinds = new (AchieveManager.Type type, string en, string ru, float[] levels)[] {
			(AchieveManager.Type.TotalGold, "Gold earned", "Заработано золота", new float[] { 1e3f, 1e5f, 1e7f, 1e9f, 1e11f }),
			(AchieveManager.Type.TimeInGame, "Time in game", "Время в игре", new float[] { 600, 3600, 36000, 86400, 360000 }),
			(AchieveManager.Type.ChestsOpened, "Chests opened", "Открыто сундуков", new float[] { 1, 5, 10, 25, 50 }),
			(AchieveManager.Type.PowerUps, "Power-ups used", "Использовано бонусов", new float[] { 1, 10, 50, 100, 500 }),
			(AchieveManager.Type.ErasOpened, "Eras opened", "Открыто эр", new float[] { 1, 3, 5, 10, 20 }),
			(AchieveManager.Type.RacesWon, "Races won", "Выиграно гонок", new float[] { 10, 50, 100, 500, 1000 }),
			(AchieveManager.Type.BossesWon, "Bosses won", "Побеждено боссов", new float[] { 1, 5, 10, 50, 100 }),
			(AchieveManager.Type.RouletteTaps, "Roulette spins", "Вращений рулетки", new float[] { 1, 5, 10, 25, 50 }),
			(AchieveManager.Type.PrizesOpened, "Professor gifts", "Подарки профессора", new float[] { 1, 3, 10, 25, 50 }) };
		am.achieves = Many(kinds.Length, i => {
			// Objects are named from the enum, e.g. AchieveTotalGold with children
			// AchieveTotalGoldIcon, AchieveTotalGoldDot1 and so on.
			string n = "Achieve" + kinds[i].type;
			Achieve a = Add<Achieve>(n, panels[3]);
			a.type = kinds[i].type;
			a.levels = kinds[i].levels;
			a.achieveName = kinds[i].en;
			a.icon = Sprite(n + "Icon", a.gameObject);
			a.localizator = Localized(n + "Text", a.gameObject, kinds[i].en, kinds[i].ru);
			a.label = a.localizator.GetComponent<UILabel>();
			a.rewardAmount = Label(n + "Reward", a.gameObject);
			a.statusFill = Sprite(n + "Fill", a.gameObject);
			a.btnGet = Button(n + "Get", a.gameObject, a.GetReward).gameObject;
			a.dots = Many(5, d => Sprite(n + "Dot" + (d + 1), a.gameObject).gameObject);
			return a;
		});

		CardManager cm = Add<CardManager>("CardManager", root);
		// There are 110 slots indexed by card number; numbers from Eras*5 up to 99 are skipped and
		// stay null, while 0 to Eras*5-1 and 100 to 109 each get a card.
		cm.cards = new GameObject[110];
		for (int i = 0; i < cm.cards.Length; i++) {
			if (i >= Eras * 5 && i < 100) continue;
			UI2DSprite pic = Sprite("Card" + i, panels[4]);
			pic.gameObject.AddComponent<UIButton>();
			Card c = pic.gameObject.AddComponent<Card>();
			c.cardIndex = i;
			// The type cycles every five numbers: card 7 is type 2, and card 100 is type 0.
			c.type = (CardManager.Type)(i % 5);
			c.alarm = Art("CardAlarm");
			c.ok = Art("CardOk");
			c.info = Sprite("Card" + i + "Info", pic.gameObject);
			cm.cards[i] = pic.gameObject;
		}
		cm.cardInfoParent = menu.transform;
		GameObject ci = Obj("CardInfo", (GameObject)null);
		CardInfo info = ci.AddComponent<CardInfo>();
		info.cardInfoSprite = Sprite("CardInfoPicture", ci);
		info.afterApoc = Caption("CardAfterApoc", ci, "Bonuses open after the first replay", "Бонусы откроются после первого прохождения");
		string[][] bonus = {
			new[] { "Hero card", "Карта героя" }, new[] { "Money per tap +1%", "Денег за тап +1%" }, new[] { "Passive income +1%", "Пассивный доход +1%" },
			new[] { "Crit chance +1%", "Шанс крита +1%" }, new[] { "Race speed +1%", "Скорость гонки +1%" } };
		info.bonuses = Many(5, i => Caption("CardBonus" + i, ci, bonus[i][0], bonus[i][1]));
		// Hidden until CardInfo shows the card's own bonuses.
		foreach (UILabel b in info.bonuses) b.gameObject.SetActive(false);
		info.upgrText = Label("CardUpgradeText", ci);
		info.btnUpgrade = Button("CardUnlockBonus", ci, info.UnlockCurrent);
		// The hero card's button spends an upgrade on the hero and drives with it.
		info.btnChoose = Button("CardChooseHero", ci, info.UpgradeChar, info.ChooseChar);
		Closer("CardInfoClose", ci, ci, true);
		cm.cardInfoPrefab = Engine.MakePrefab(ci);

		ui.choicePanel = Obj("ChoicePanel", menu, false);
		// One ChoiceUnit per era; index counts from 0 while the object names count from 1.
		for (int h = 0; h < Eras; h++) {
			ChoiceUnit cu = Button("ChooseHero" + (h + 1), ui.choicePanel).gameObject.AddComponent<ChoiceUnit>();
			cu.index = h;
			cu.icon = Sprite("ChooseHero" + (h + 1) + "Icon", cu.gameObject);
		}
		// The planet button opens the choice panel and starts hidden.
		ui.planetButton = Button("PlanetButton", hud, () => ui.ShowChoicePanel(true)).gameObject;
		ui.planetButton.SetActive(false);
		ui.cardTutorial = Popup("CardTutorial", null);
		Caption("CardTutorialText", ui.cardTutorial, "Beat rivals to collect their cards!", "Побеждайте соперников и собирайте их карты!");
	}

	static void BuildScreen()
	{
		gc.moneyLabel = Label("Money", hud);
		gc.crystalsLabel = Label("Crystals", hud);
		ui.bossIcon = Sprite("BossIcon", hud);
		ui.bossIcons = new[] { Art("RivalIcon"), Art("MiniBossIcon"), Art("BossIcon"), Art("GoldenIcon") };
		// gc.finish must already be the finish line with its MoveFinish, set in BuildRace;
		// otherwise the following lines fail on a null.
		MoveFinish finish = gc.finish.GetComponent<MoveFinish>();
		ui.bossButton = Button("GoBoss", hud, finish.GoBoss).gameObject;
		Caption("GoBossLabel", ui.bossButton, "Fight the boss", "Сразиться с боссом");
		ui.noBossButton = Button("NoBoss", hud, finish.NoBoss).gameObject;
		Caption("NoBossLabel", ui.noBossButton, "Skip the boss", "Пропустить босса");
		// Both boss buttons start hidden.
		ui.bossButton.SetActive(false);
		ui.noBossButton.SetActive(false);
		ui.eraFill = Sprite("EraFill", hud);
		ui.eraLabel = Label("EraLaps", hud);
		ui.bossTutorial = Popup("BossTutorial", null);
		Caption("BossTutorialText", ui.bossTutorial, "Bosses are fast: tap faster or use a boost!", "Боссы быстрые: тапайте быстрее или используйте бонус!");

		// Both events use HallowCD and differ only in their name, prefName and start callback; era
		// comes from BuildEras.
		era.hallow = EventButton("Halloween", "HallowCD", era.ApplyBonusLevel);
		era.xmas = EventButton("Christmas", "XmasCD", era.ApplyXmasLevel);
		ui.backFromHallow = Button("BackFromEvent", hud, era.DisableBonusLevel).gameObject;
		// The event's lap bar shows with its back button, while the event runs.
		ui.specialFill = Sprite("EventFill", ui.backFromHallow);
		ui.specialLabel = Label("EventLaps", ui.backFromHallow);
		ui.backFromHallow.SetActive(false);

		GameObject settingsButton = Button("SettingsButton", hud).gameObject;
		GameObject settings = Popup("SettingsPopup", settingsButton, true);
		SetLanguage lang = settings.AddComponent<SetLanguage>();
		// Each language button's mark of the chosen language.
		lang.enFader = Sprite("EnglishChosen", Button("English", settings, lang.En).gameObject).gameObject;
		lang.ruFader = Sprite("RussianChosen", Button("Russian", settings, lang.Ru).gameObject, false).gameObject;
		Button("SoundEffects", settings, settingsManager.SwitchEffects);
		Button("RateUs", settings).gameObject.AddComponent<OpenUrl>().andoidURL = "https://play.google.com/store";
		// Two cheat buttons: num 1 for CheatEraUp and -1 for CheatEraDown.
		foreach (int n in new[] { 1, -1 })
			Button(n > 0 ? "CheatEraUp" : "CheatEraDown", settings).gameObject.AddComponent<CheatButton>().num = n;
		Button("CheatAllUp", settings, era.CheatNext);
		Button("CheatAllDown", settings, era.CheatPrev);

		PetFlying pet = Add<PetFlying>("Pet", hud);
		GameObject model = Sprite("PetModel", pet.gameObject, false).gameObject;
		// The model and the upgrade are set on PetFlying by field name; cards[28] is the first pet
		// upgrade, type 28.
		SetPrivate(pet, "myPet", model);
		SetPrivate(pet, "myUpgrade", cards[28]);

		ui.tutorialPanel = Obj("Tutorial", menu, false);
		TutorialClicker tc = ui.tutorialPanel.AddComponent<TutorialClicker>();
		// One caption per step, TutorialStep1 and TutorialStep2, kept in tc.windows in step order;
		// TutorialNext calls ClickMe.
		string[][] steps = {
			new[] { "Tap the road to earn money and push your car!", "Тапайте по дороге, чтобы заработать и разогнать машину!" },
			new[] { "Buy your first upgrade!", "Купите первое улучшение!" } };
		tc.windows = Many(steps.Length, i => Caption("TutorialStep" + (i + 1), ui.tutorialPanel, steps[i][0], steps[i][1]).gameObject);
		Button("TutorialNext", ui.tutorialPanel, tc.ClickMe);

		// The comic is built active with its six frames hidden, and a UIButton makes it take
		// touches.
		ui.comic = Obj("Comic", menu);
		ui.comic.AddComponent<UIButton>();
		ComicPlay comic = ui.comic.AddComponent<ComicPlay>();
		comic.frames = Many(6, i => Sprite("ComicFrame" + (i + 1), ui.comic, false).gameObject);
	}

	/// <summary>
	/// An event's start button under the shade of its 24-hour cooldown.
	/// </summary>
	static HallowCD EventButton(string name, string prefName, EventDelegate.Callback start)
	{
		// The shade is made over the start button inside the slot, and the slot carries the
		// HallowCD that holds the shade, the countdown label and prefName.
		GameObject slot = Obj(name + "Slot", hud);
		UIButton btn = Button(name, slot, start);
		HallowCD cd = slot.AddComponent<HallowCD>();
		cd.prefName = prefName;
		cd.fader = Fader(name + "Shade", slot, btn.gameObject).gameObject;
		cd.cdText = Label(name + "Time", slot);
		return cd;
	}
}
