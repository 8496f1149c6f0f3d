/*
 * Builds the tab bar with its five panels, the upgrade manager with every upgrade card, the road
 * with coins, cars, start and finish lines and floating texts, and the era manager with its sky,
 * event art and scrolling layers. BuildUpgrades registers each card in the shared cards dictionary
 * by upgrade type, and the other builders look cards up by those numbers. It must therefore run
 * before them and after BuildTabs, whose panels it fills. BuildRace sets goldRain, which the
 * boosts and the finish line use, and its RaceCar reads cards[23].
 */
using System.Collections.Generic;
using GameToolkit.Localization;
using UnityEngine;
using static Kit;

/// <summary>
/// Scene 1: the tabs, the upgrade cards, the road with its cars and lines, and the eras.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The five tab panels match the tab names index for index: 0 Boosts, 1 Upgrades, 2 Statistics,
	/// 3 Achievements, 4 Cards.
	/// </summary>
	static GameObject[] panels;
	static TabSwitcher tabs;

	static void BuildTabs()
	{
		tabs = Add<TabSwitcher>("Tabs", hud);
		string[][] names = {
			new[] { "Boosts", "Бонусы" }, new[] { "Upgrades", "Улучшения" }, new[] { "Statistics", "Статистика" },
			new[] { "Achievements", "Достижения" }, new[] { "Cards", "Карты" } };
		panels = Many(5, i => Obj("Panel" + i, tabs.gameObject));
		tabs.panels = panels;
		// The New badges are built hidden.
		tabs.news = Many(5, i => Sprite("New" + i, hud, false).gameObject);
		tabs.tabs = Many(5, i => {
			UI2DSprite tab = Sprite("Tab" + i, hud);
			tab.gameObject.AddComponent<UIButton>();
			Caption("Tab" + i + "Label", tab.gameObject, names[i][0], names[i][1]);
			TabClick tc = tab.gameObject.AddComponent<TabClick>();
			// num and ts tie each tab to its panel index and to the switcher.
			tc.num = i;
			tc.ts = tabs;
			tc.tabActive = Art("TabActive");
			tc.tabPassive = Art("TabPassive");
			tc.iconActive = Obj("Tab" + i + "IconActive", tab.gameObject);
			tc.iconPassive = Obj("Tab" + i + "IconPassive", tab.gameObject);
			return tab;
		});
		ui.tabSwitcher = tabs;
		// Two tables, one in the Boosts panel and one in the Upgrades panel.
		ui.tables = Many(2, i => Add<UITable>("Table" + i, panels[i]));
	}

	static void BuildUpgrades()
	{
		UpgradeManager um = Add<UpgradeManager>("UpgradeManager", root);
		um.progressBack1 = Art("ProgressBack1");
		um.progressBack2 = Art("ProgressBack2");
		um.progressFill1 = Art("ProgressFill1");
		um.progressFill2 = Art("ProgressFill2");
		um.costMult = Many(20, i => 1.01f);
		// Each buying mode has a button in the Upgrades panel and a twin, suffixed b, in the
		// Boosts panel, both calling the same setter.
		GameObject[] modes = {
			Button("BuyX1", panels[1], um.SetX1).gameObject, Button("BuyX10", panels[1], um.SetX10).gameObject,
			Button("BuyMax", panels[1], um.SetMax).gameObject, Button("BuyX1b", panels[0], um.SetX1).gameObject,
			Button("BuyX10b", panels[0], um.SetX10).gameObject, Button("BuyMaxb", panels[0], um.SetMax).gameObject };
		um.x1 = modes[0]; um.x10 = modes[1]; um.xMax = modes[2];
		um.x1_ = modes[3]; um.x10_ = modes[4]; um.xMax_ = modes[5];
		// Only the x1 buttons stay visible, one per panel, so x1 is the mode shown at start.
		foreach (int i in new[] { 1, 2, 4, 5 }) modes[i].SetActive(false);

		List<UpgradeManager.UpgradeInfo> infos = new List<UpgradeManager.UpgradeInfo>();
		List<LocalizedAssetBase> names = new List<LocalizedAssetBase>();
		cards = new Dictionary<int, Upgrade>();
		// G is the group passed to each Info call and is changed before each block of upgrades.
		var G = UpgradeManager.Group.tap;
		// Info builds one UpgradeInfo, makes its card, stores the card in cards under its type and
		// adds the name text to names, so infos and names stay index for index. Boosters and
		// premium go to the panel for Tab.panel1 and everything else to Tab.panel2, the enum value
		// cast to int picking the panel. A repeated type would overwrite the card in cards while
		// adding a second info; type 1 is never registered, so cards[1] would throw.
		void Info(string name, string en, string ru, UpgradeManager.Group group, int type, int max, float cost, float costCoeff,
			float boost, float boostCoeff, string textEn, string textRu, string critEn = "Crit chance +{0}%", string critRu = "Шанс крита +{0}%")
		{
			UpgradeManager.UpgradeInfo info = new UpgradeManager.UpgradeInfo {
				tab = group == UpgradeManager.Group.boosters || group == UpgradeManager.Group.premium ? UpgradeManager.Tab.panel1 : UpgradeManager.Tab.panel2,
				group = group, name = en, type = type, maxLevel = max, basicCost = cost, costCoeff = costCoeff,
				basicBoost = boost, boostCoeff = boostCoeff, icon = Art(name + "Icon") };
			info.link = UpgradeCard(name, panels[(int)info.tab], Text(textEn, textRu), Text(critEn, critRu));
			cards[type] = info.link;
			infos.Add(info);
			names.Add(Text(en, ru));
		}
		// Money per tap compounds as fast as the price (x1.07 a level), so 1000 levels stay within a float.
		Info("Tap", "Tap power", "Сила тапа", G, 0, 1000, 10, 1.07f, 1, 1.07f, "Money per tap: ", "Денег за тап: ");
		G = UpgradeManager.Group.boosters;
		// Boosters start at 500, 700, 900 and 1100 and share the cost factor 1.3.
		Info("SmallCrit", "Lucky strike", "Удачный удар", G, 2, 100, 500, 1.3f, 1, 1, "Crit chance {0}% for 30 s", "Шанс крита {0}% на 30 с");
		Info("TapTap", "Auto taps", "Автотапы", G, 3, 100, 700, 1.3f, 1, 1, "{0} taps per second for 30 s", "{0} тапов в секунду на 30 с");
		Info("MoneyMult", "Money rush", "Денежный поток", G, 4, 100, 900, 1.3f, 1, 1, "Coins +{0}% for 30 s", "Монеты +{0}% на 30 с");
		Info("SmallSpeed", "Nitro", "Нитро", G, 5, 100, 1100, 1.3f, 1, 1, "Speed +{0}% for 30 s", "Скорость +{0}% на 30 с");
		G = UpgradeManager.Group.premium;
		// Premium upgrades have a level cap of 100000 and factors of 1 for both cost and boost.
		Info("BigCrit", "Golden strike", "Золотой удар", G, 6, 100000, 20, 1, 1, 1, "Crit chance +10% for 15 min", "Шанс крита +10% на 15 мин");
		Info("BigSpeed", "Turbo", "Турбо", G, 7, 100000, 20, 1, 1, 1, "Speed x1.5 for 15 min", "Скорость x1,5 на 15 мин");
		Info("FiftyTaps", "Tap storm", "Тап-шторм", G, 8, 100000, 15, 1, 1, 1, "Auto taps for 10 min", "Автотапы на 10 мин");
		Info("GoldRain", "Gold rain", "Золотой дождь", G, 9, 100000, 25, 1, 1, 1, "100 coins from the sky", "100 монет с неба");
		Info("Teleport", "Teleport", "Телепорт", G, 10, 100000, 10, 1, 1, 1, "Jump to the finish", "Прыжок к финишу");
		G = UpgradeManager.Group.common;
		// Types 11 to 22 are workshops, except 19, which is the Garage. Workshop t starts at 1000
		// * 2^(t-11) with boost factor 0.001 * (t-10): t = 11 gives 1000 and 0.001, and t = 22
		// gives 2048000 and 0.012. Their numbers follow t-10, so there is no Workshop 9.
		for (int t = 11; t <= 22; t++) {
			if (t == 19) Info("Garage", "Garage", "Гараж", G, 19, 100, 2000, 1.15f, 0, 0.001f, "Offline income for {0} h {1} min", "Доход офлайн {0} ч {1} мин", "+1 min per level", "+1 мин за уровень");
			else Info("Common" + t, "Workshop " + (t - 10), "Мастерская " + (t - 10), G, t, 100, 1000 * Mathf.Pow(2, t - 11), 1.15f, 0, 0.001f * (t - 10), "", "");
		}
		G = UpgradeManager.Group.car;
		// Cars are types 23 to 27: car c starts at 100 * 10^c (100 to 1000000) with boost factor
		// 0.0002 * 10^c (0.0002 to 2).
		for (int c = 0; c < 5; c++)
			Info("Car" + (c + 1), "Car " + (c + 1), "Машина " + (c + 1), G, 23 + c, 100, 100 * Mathf.Pow(10, c), 1.12f, 1, 0.0002f * Mathf.Pow(10, c), "", "");
		G = UpgradeManager.Group.pets;
		// Pets are types 28 to 30, capped at level 50: they start at 5000, 50000 and 500000, with
		// boost factors 0.001, 0.01 and 0.1.
		for (int p = 0; p < 3; p++)
			Info("Pet" + (p + 1), "Pet " + (p + 1), "Питомец " + (p + 1), G, 28 + p, 50, 5000 * Mathf.Pow(10, p), 1.2f, 1, 0.001f * Mathf.Pow(10, p), "", "");
		um.upgradeInfos = infos.ToArray();
		um.textAssets = names.ToArray();

		// The controller's lists are drawn from cards by type: the tap upgrade with the five
		// premiums, the four boosters, the workshops with the Garage, the cars and the pets.
		gc.upgrades = new List<Upgrade> { cards[0], cards[6], cards[7], cards[8], cards[9], cards[10] };
		gc.boosterUpgrades = new List<Upgrade> { cards[2], cards[3], cards[4], cards[5] };
		gc.commonUpgrades = new List<Upgrade>();
		for (int t = 11; t <= 22; t++) gc.commonUpgrades.Add(cards[t]);
		gc.carUpgrades = new List<Upgrade> { cards[23], cards[24], cards[25], cards[26], cards[27] };
		gc.petUpgrades = new List<Upgrade> { cards[28], cards[29], cards[30] };
	}

	/// <summary>
	/// An upgrade card: name, icon, texts, price, progress, level, buy button.
	/// </summary>
	static Upgrade UpgradeCard(string n, GameObject panel, LocalizedText text, LocalizedText crit)
	{
		GameObject go = Obj("Card" + n, panel);
		go.AddComponent<UIWidget>().height = 150;
		Upgrade u = go.AddComponent<Upgrade>();
		u.myName = Label(n + "Name", go);
		u.nameLocalizator = u.myName.gameObject.AddComponent<Pet.CodeExamples>();
		u.icon = Sprite(n + "Icon", go);
		// The upgrade text and the crit text come as English and Russian pairs from the
		// LocalizedText that Text made in Info.
		u.upgradeLocalizator = Localized(n + "Text", go, text.english, text.russian);
		u.upgradeText = u.upgradeLocalizator.GetComponent<UILabel>();
		u.costText = Label(n + "Cost", go);
		u.progress = Sprite(n + "Progress", go);
		u.progressBack = Sprite(n + "ProgressBack", go);
		u.progressFull = Sprite(n + "ProgressFull", go);
		u.levelText = Localized(n + "Level", go, "Level {0}", "Уровень {0}").GetComponent<UILabel>();
		u.plusBonus = Localized(n + "Plus", go, "+{0} per tap", "+{0} за тап").GetComponent<UILabel>();
		u.critText = Localized(n + "Crit", go, crit.english, crit.russian).GetComponent<UILabel>();
		// Buying calls the Upgrade's own UpdateBoost.
		u.btnBuy = Button(n + "Buy", go, u.UpdateBoost);
		u.animation = Add<UI2DSpriteAnimation>(n + "Anim", go);
		return u;
	}

	static void BuildRace()
	{
		GameObject road = Obj("Road", root);
		GameObject coins = Obj("Coins", road);
		// The coin area is 720 by 800, and the floor below it is just as wide (720), so coins land
		// anywhere across it.
		UIWidget area = coins.AddComponent<UIWidget>();
		area.width = 720;
		area.height = 800;
		CoinTweener ct = coins.AddComponent<CoinTweener>();
		// Coins fly to these two hud points: money at (-300, 600) and crystals at (200, 600).
		ct.endPos = Obj("MoneyIcon", hud);
		ct.endPos.transform.localPosition = new Vector3(-300, 600, 0);
		ct.endCrystal = Obj("CrystalIcon", hud);
		ct.endCrystal.transform.localPosition = new Vector3(200, 600, 0);
		ct.floor = Obj("Floor", coins);
		// The floor sits 300 below the centre of the coin area.
		ct.floor.tag = "Floor";
		ct.floor.transform.localPosition = new Vector3(0, -300, 0);
		ct.floor.AddComponent<Collider>().width = 720;

		goldRain = coins.AddComponent<GoldRain>();
		goldRain.parent = coins;
		goldRain.prefab = Coin();
		// Gold rain has no buttons or shades of its own, only empty arrays.
		goldRain.myBtns = new UIButton[0];
		goldRain.myFades = new UI2DSprite[0];

		GameObject cars = Obj("Cars", road);
		// The cars stand where the finish line lands when the teleport moves it.
		cars.transform.localPosition = new Vector3(1900, 0, 0);
		gc.hero = RaceCar("Hero", cars, true);
		gc.enemy = RaceCar("Enemy", cars, false);

		// Both lines carry MoveFinish, but only the finish is marked isFinish and knows the start
		// line and the gold rain; its 20-wide trigger is what the cars' colliders meet.
		UI2DSprite startLine = Sprite("StartLine", road);
		startLine.gameObject.AddComponent<MoveFinish>();
		UI2DSprite finish = Sprite("Finish", road);
		MoveFinish mf = finish.gameObject.AddComponent<MoveFinish>();
		mf.isFinish = true;
		mf.startLine = startLine;
		mf.goldRain = goldRain;
		Collider line = finish.gameObject.AddComponent<Collider>();
		line.isTrigger = true;
		line.width = 20;
		gc.finish = finish.gameObject;
		gc.start = startLine.gameObject;
		gc.finishSprite = finish;
		gc.startSprite = startLine;

		// Five rising labels for taps and two for income, all made by FloatLabel.
		FloatingText ft = Add<FloatingText>("FloatingText", road);
		ft.taps = Many(5, i => FloatLabel("TapText" + (i + 1), ft.gameObject));
		ft.mps = Many(2, i => FloatLabel("IncomeText" + (i + 1), ft.gameObject));
		gc.floatingText = ft;
	}

	static UILabel FloatLabel(string name, GameObject parent)
	{
		// Each label starts invisible at alpha 0, with a rise to local (0, 150) and a fade to 0
		// both built disabled.
		UILabel l = Label(name, parent);
		l.alpha = 0;
		TweenPosition rise = l.gameObject.AddComponent<TweenPosition>();
		rise.to = new Vector3(0, 150, 0);
		rise.enabled = false;
		TweenAlpha fade = l.gameObject.AddComponent<TweenAlpha>();
		fade.to = 0;
		fade.enabled = false;
		return l;
	}

	/// <summary>
	/// A coin: it bounces off the floor, then flies to its counter and pays.
	/// </summary>
	static GameObject Coin()
	{
		// The coin is built without a parent, tagged Coin, given a Rigidbody and a 30-wide
		// trigger, then turned into the prefab that gold rain and taps spawn.
		UI2DSprite coin = Sprite("Coin", (GameObject)null);
		coin.gameObject.tag = "Coin";
		CoinJump cj = coin.gameObject.AddComponent<CoinJump>();
		cj.crystal = Art("Crystal");
		coin.gameObject.AddComponent<Rigidbody>();
		Collider c = coin.gameObject.AddComponent<Collider>();
		c.isTrigger = true;
		c.width = 30;
		return Engine.MakePrefab(coin.gameObject);
	}

	static CarJumping RaceCar(string name, GameObject parent, bool isPlayer)
	{
		GameObject go = Obj(name, parent);
		go.tag = isPlayer ? "Player" : "Enemy";
		// The hero's is wide enough that a finish dropped where the cars stand (the teleport)
		// meets it however far taps have pushed it (GameController's maxPush, 150).
		go.AddComponent<Collider>().width = isPlayer ? 320 : 100;
		CarJumping cj = go.AddComponent<CarJumping>();
		cj.isPlayer = isPlayer;
		// The model is a child of the seat rather than of the root, with the shadow tween beside
		// the seat on the root.
		cj.levitating = Obj(name + "Seat", go).transform;
		cj.car = Car(name + "Model", null, false, cj.levitating.gameObject);
		cj.shadow = Add<TweenScale>(name + "Shadow", go);
		// When its tween runs, the shadow shrinks to 0.8 in 0.15 s; the tween starts disabled.
		cj.shadow.to = new Vector3(0.8f, 0.8f, 1);
		cj.shadow.duration = 0.15f;
		cj.shadow.enabled = false;
		// Hero and rival both read their wheels from the first car upgrade, type 23.
		cj.wheelUpgrade = cards[23];
		return cj;
	}

	static void BuildEras()
	{
		era = Add<EraManager>("EraManager", root);
		// Laps are counted in groups of 11: era 0 ends after 5 groups (55 laps), the last at 1300
		// groups, which is totalLevels (14300 laps) for one playthrough.
		era.requiredLevel = new[] { 5, 12, 20, 30, 42, 56, 72, 90, 110, 132, 158, 188, 222, 260, 304, 356, 420, 500, 600, 1300 };
		era.totalLevels = 14300;
		// The new era popup starts hidden, with an AutoHidePopup timer of 2.5 s.
		era.neweraPopup = Obj("NewEraPopup", hud, false);
		Caption("NewEraText", era.neweraPopup, "A new era!", "Новая эра!");
		era.neweraPopup.AddComponent<AutoHidePopup>().timer = 2.5f;
		era.hoodContainer = hud.transform;
		GameObject sky = Obj("Sky", root);
		era.snow = Obj("Snow", sky);
		era.snow.AddComponent<Snow>().groundTexture = era.snow.AddComponent<UITexture>();
		era.sun = Sprite("Sun", sky).gameObject;
		era.sun1 = Sprite("Sun1", sky).gameObject;
		era.moon = Sprite("Moon", sky).gameObject;
		era.moon1 = Sprite("Moon1", sky).gameObject;
		era.shadowP = Sprite("ShadowHero", sky).gameObject;
		era.shadowE = Sprite("ShadowEnemy", sky).gameObject;
		// Event icons come in the order Halloween, Christmas, apocalypse.
		era.specialIcon = new[] { Art("HalloweenIcon"), Art("ChristmasIcon"), Art("ApocalypseIcon") };
		era.eraIcon = Many(Eras, i => Art("EraIcon" + (i + 1)));
		era.currentEra = Sprite("EraCurrent", hud);
		era.nextEra = Sprite("EraNext", hud);
		era.res_gold = Car("GoldenRival");
		// Two rival slots each for this era and the next, left null here.
		era.res_enemy = new GameObject[2];
		era.next_enemy = new GameObject[2];
		era.hallow_hero = Car("HalloweenHero", null, true);
		era.hallow_enemy = new[] { Car("HalloweenEnemy1"), Car("HalloweenEnemy2") };
		era.hallow_mini = Car("HalloweenMiniBoss");
		era.hallow_boss = Car("HalloweenBoss");
		era.xmas_hero = Car("ChristmasHero", null, true);
		era.xmas_enemy = new[] { Car("ChristmasEnemy1"), Car("ChristmasEnemy2") };
		era.xmas_mini = Car("ChristmasMiniBoss");
		era.xmas_boss = Car("ChristmasBoss");
		era.hallowAtlasPrefab = Atlas("HalloweenLocation");
		era.xmasAltasPrefab = Atlas("ChristmasLocation");
		// Slots: 0 the era's scenery, 1 the next era's, 2 Halloween, 3 Christmas.
		era.spritesFor1 = new[] { Art("Ground"), null, Art("HalloweenGround"), Art("ChristmasGround") };
		era.spritesFor5 = new[] { Art("Front"), null, Art("HalloweenFront"), Art("ChristmasFront") };
		era.spritesFor2 = new Texture[] { null, null, new Texture("HalloweenBackground1"), new Texture("ChristmasBackground1") };
		era.spritesFor3 = new Texture[] { null, null, new Texture("HalloweenBackground2"), new Texture("ChristmasBackground2") };
		era.spritesFor4 = new Texture[] { null, null, new Texture("HalloweenBackground3"), new Texture("ChristmasBackground3") };

		GameObject location = Obj("Location", root);
		era.layer1 = Sprite("Layer1", location);
		era.layer5 = Sprite("Layer5", location);
		era.androidLocation = Obj("AndroidLocation", location);
		// Three textured layers, Layer2 to Layer4, scroll with gameSpeed 1, 2 and 3 by their
		// index.
		UITexture[] layers = Many(3, i => {
			UITexture t = Add<UITexture>("Layer" + (i + 2), era.androidLocation);
			MoveLayerAndroid m = t.gameObject.AddComponent<MoveLayerAndroid>();
			m.groundTexture = t;
			m.gameSpeed = i + 1;
			return t;
		});
		era.layer2 = layers[0];
		era.layer3 = layers[1];
		era.layer4 = layers[2];
		// The other location holds one 2048-wide sprite with a MoveLayer, the only entry of
		// locationSprites.
		era.iosLocation = Obj("IosLocation", location);
		UISprite ios = Add<UISprite>("IosLayer", era.iosLocation);
		ios.width = 2048;
		MoveLayer ml = ios.gameObject.AddComponent<MoveLayer>();
		ml.groundTexture = ios.gameObject.AddComponent<UITexture>();
		era.locationSprites = new[] { ios };
	}
}
