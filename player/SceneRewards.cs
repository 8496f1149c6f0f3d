/*
 * Builds the reward screens: the prize window, the shop popup with its free and video chests, the
 * five-crystal offer, the professor's gift, the roulette, the seven daily gifts, the offline
 * earnings popup and the rewarded-video shop with its locked skins. BuildRewards sets shop and
 * makes the roulette and the seven days along the way. BuildShop puts its items into that shop, so
 * it must run afterwards. The ads manager is handed the video chest, the five crystals and the
 * doubleMoney boost from BuildBoosts, which therefore runs first.
 */
using System.Collections.Generic;
using UnityEngine;
using static Kit;

/// <summary>
/// Scene 1: the prize window, the chests, five crystals, the roulette, the seven days, the
/// professor, offline earnings, and the shop with its lock items.
/// </summary>
public static partial class Scenes
{
	static void BuildRewards()
	{
		PrizeMenu pm = Add<PrizeMenu>("PrizeMenu", menu);
		pm.goldRain = goldRain;
		// There are three prize windows: gold, crystals and both. Each amount array holds the
		// single window's label first and the both window's label second.
		pm.windows = new[] { Obj("PrizeGold", pm.gameObject), Obj("PrizeCrystals", pm.gameObject), Obj("PrizeBoth", pm.gameObject) };
		pm.goldAmounts = new[] { Label("PrizeGoldAmount", pm.windows[0]), Label("PrizeBothGold", pm.windows[2]) };
		pm.crAmounts = new[] { Label("PrizeCrystalAmount", pm.windows[1]), Label("PrizeBothCrystals", pm.windows[2]) };
		Button("GetPrize", pm.gameObject, pm.GetPrize);

		GameObject shopButton = Button("ShopButton", hud).gameObject;
		Caption("ShopButtonLabel", shopButton, "Shop", "Магазин");
		// The next lines rely on Popup having put an OpenPopup on shopButton; without one,
		// GetComponent returns null and setting isAds throws.
		shop = Popup("ShopPopup", shopButton);
		// The popup marked as an ad: it shows an interstitial.
		shopButton.GetComponent<OpenPopup>().isAds = true;

		FreeChest free = Add<FreeChest>("FreeChest", hud);
		// The free chest has two buttons, one on the hud and one in the shop, both calling Click;
		// its fill and countdown sit on the shop one.
		free.myButton = Button("FreeChestButton", free.gameObject, free.Click).gameObject;
		free.light = Sprite("FreeChestLight", free.gameObject).gameObject;
		free.shopButton = Button("ShopFreeChest", shop, free.Click);
		free.fader = Sprite("FreeChestFill", free.shopButton.gameObject);
		free.cdText = Label("FreeChestTime", free.shopButton.gameObject);

		AdsChest ads = Add<AdsChest>("AdsChest", hud);
		// The video chest exists only in the shop: myButton is the shop button itself, and
		// moneyText is the confirmation's txtMoney label, so both show one text.
		ads.shopButton = Button("ShopAdsChest", shop, ads.Click);
		ads.myButton = ads.shopButton.gameObject;
		ads.light = Sprite("AdsChestLight", ads.shopButton.gameObject).gameObject;
		ads.fader = Sprite("AdsChestFill", ads.shopButton.gameObject);
		ads.cdText = Label("AdsChestTime", ads.shopButton.gameObject);
		ads.confirmation = Confirmation<ConfirmationAds>("AdsChestConfirm", "Watch a video to open the chest?", "Посмотреть видео и открыть сундук?", c => c.AdsYes);
		ConfirmationAds confAds = ads.confirmation.GetComponent<ConfirmationAds>();
		confAds.txtMoney = Label("AdsChestMoney", confAds.gameObject);
		ads.moneyText = confAds.txtMoney;

		// On the hud: its countdown runs on scaled time, which stops while the shop is open.
		FiveCrystals five = Add<FiveCrystals>("FiveCrystals", hud);
		five.gameObject.AddComponent<UIButton>();
		five.fader = Fader("FiveCrystalsShade", hud, five.gameObject).gameObject;
		five.cdText = Label("FiveCrystalsTime", five.gameObject);
		five.confirmation = Confirmation<ConfirmationFive>("FiveConfirm", "Watch a video for 5 crystals?", "Посмотреть видео за 5 кристаллов?", c => c.AdsYes);

		// The ads manager holds the video chest, double money and five crystals, plus the
		// professor, which is built hidden at (300, 200).
		AdsManager am = Add<AdsManager>("AdsManager", root);
		am.adsChest = ads;
		am.doubleMoney = doubleMoney;
		am.fiveCrystals = five;
		ClocksEvent professor = Add<ClocksEvent>("Professor", hud, false);
		professor.gameObject.AddComponent<UIButton>();
		professor.transform.localPosition = new Vector3(300, 200, 0);
		am.professor = professor.gameObject;
		// The professor's gift window is built without a parent and becomes the advPopup prefab.
		// Its six icons are the four abilities in the ability bar's order, then gold and crystals.
		GameObject adv = Obj("ProfessorPrize", (GameObject)null);
		ProfessorReward pr = adv.AddComponent<ProfessorReward>();
		pr.icon = Sprite("ProfessorPrizeIcon", adv);
		pr.icons = new[] { Art("SmallCritIcon"), Art("TapTapIcon"), Art("MoneyMultIcon"), Art("SmallSpeedIcon"), Art("GoldIcon"), Art("CrystalIcon") };
		pr.quant = Label("ProfessorPrizeAmount", adv);
		Caption("ProfessorPrizeText", adv, "Watch a video for the professor's gift?", "Посмотреть видео за подарок профессора?");
		Button("ProfessorWatch", adv, pr.Click);
		Closer("ProfessorClose", adv, adv, true);
		am.advPopup = Engine.MakePrefab(adv);

		BuildRoulette();
		BuildSevenDays();

		OfflineMoney om = Add<OfflineMoney>("OfflineMoney", root);
		om.myUpgrade = cards[19];
		om.myPopup = Obj("OfflinePopup", menu, false);
		Caption("OfflineText", om.myPopup, "While you were away you earned", "Пока вас не было, вы заработали");
		om.x1 = Label("OfflineX1Amount", om.myPopup);
		om.x2 = Label("OfflineX2Amount", om.myPopup);
		om.x3 = Label("OfflineX3Amount", om.myPopup);
		// The crystal price label takes om.price as text once, at build time.
		om.crPrice = Label("OfflineX3Price", om.myPopup, om.price.ToString());
		EventDelegate.Callback[] gets = { om.GetX1, om.GetX2, om.GetX3 };
		// Each of the three buttons is a Closer on the popup that also calls its own GetX1, GetX2
		// or GetX3.
		for (int i = 0; i < 3; i++)
			Closer("OfflineX" + (i + 1), om.myPopup, om.myPopup, false, false, UIController.Type.OfflineMoney).GetComponent<UIButton>().onClick.Add(new EventDelegate(gets[i]));
	}

	static GameObject shop;

	static void BuildRoulette()
	{
		Roulette r = Add<Roulette>("Roulette", root);
		Add<RewardManager>("RewardManager", root).roulette = r;
		GameObject open = Button("RouletteOpen", hud).gameObject;
		// The RouletteReady sprite inside the open button serves as the roulette's myBtn.
		r.myBtn = Sprite("RouletteReady", open).gameObject;
		GameObject popup = Obj("RoulettePopup", menu);
		OpenPopup op = open.AddComponent<OpenPopup>();
		op.popup = popup;
		op.type = UIController.Type.Roulette;
		r.btnClose = Closer("RouletteClose", popup, popup, false, false, UIController.Type.Roulette).GetComponent<UIButton>();
		r.theButton = Button("SpinFree", popup, r.ApplyRotationStartBtn);
		r.adsButton = Button("SpinVideo", popup, r.ApplyRotationAds);
		r.cryButton = Button("SpinCrystals", popup, r.ApplyRotationCrystals);
		r.freeRotateIn = Label("RouletteTime", popup);
		r.tr = Add<TweenRotation>("Wheel", popup);
		// The wheel turns by a 4 s rotation tween, left disabled here.
		r.tr.duration = 4;
		r.tr.enabled = false;
		r.professor = Add<Animator>("RouletteProfessor", popup);
		r.lamps = Add<Animator>("RouletteLamps", popup);
		r.prizePopup = Obj("RoulettePrizePopup", popup, false);
		r.prizeTxt = Label("RoulettePrizeAmount", r.prizePopup);
		r.prizePic = Sprite("RoulettePrizeIcon", r.prizePopup);
		Closer("RoulettePrizeClose", r.prizePopup, r.prizePopup, false);
		// Kind, chance in percent (they add up to 100), amount: money in units of 750 coins.
		var prizes = new (RewardManager.RewardType type, int chance, float num)[] {
			(RewardManager.RewardType.money, 25, 1), (RewardManager.RewardType.crystals, 10, 5),
			(RewardManager.RewardType.money, 15, 3), (RewardManager.RewardType.crit, 10, 1),
			(RewardManager.RewardType.spin, 10, 1), (RewardManager.RewardType.taps, 10, 1),
			(RewardManager.RewardType.money, 10, 10), (RewardManager.RewardType.speed, 10, 1) };
		r.roulettePrizes = new List<RoulettePrize>();
		for (int i = 0; i < prizes.Length; i++) {
			// Prizes are children of the wheel, so they turn with it. The eight of them sit 45
			// degrees apart, which fills the circle: prize 3 sits at 135.
			RoulettePrize p = Add<RoulettePrize>("RoulettePrize" + (i + 1), r.tr.gameObject);
			p.type = prizes[i].type;
			p.chance = prizes[i].chance;
			p.num = prizes[i].num;
			p.angle = 45 * i;
			// The prize art is named from the enum: Prize plus the type name.
			p.sprite = Art("Prize" + p.type);
			p.portrait = Sprite("RoulettePrize" + (i + 1) + "Icon", p.gameObject);
			p.text = Label("RoulettePrize" + (i + 1) + "Amount", p.gameObject);
			r.roulettePrizes.Add(p);
			// Each opening of the wheel shows a money prize for the current multipliers, from its units.
			int units = (int)prizes[i].num;
			open.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => p.RecalculateGold(units)));
		}
		popup.SetActive(false);
	}

	static void BuildSevenDays()
	{
		GameObject open = Button("SevenDaysButton", hud).gameObject;
		Caption("SevenDaysButtonLabel", open, "Daily gifts", "Ежедневные подарки");
		GameObject popup = Popup("SevenDaysPopup", open);
		SevenDays sd = popup.AddComponent<SevenDays>();
		// The seven day pins start hidden. Each holds a hidden claim button that calls
		// OpenAvailable, and since the button is a child of its pin, it can show only while the
		// pin is active.
		sd.openedPins = Many(7, i => Sprite("Day" + (i + 1), popup, false).gameObject);
		sd.activePins = Many(7, i => {
			GameObject pin = Button("Day" + (i + 1) + "Claim", sd.openedPins[i], sd.OpenAvailable).gameObject;
			pin.SetActive(false);
			return pin;
		});
	}

	static void BuildShop()
	{
		rvc = Add<RewardedVideoController>("RewardedVideoController", root);
		// The shop uses generated prices and a custom currency. The success and deny sounds load
		// from Resources, giving null if no clip is found at the path.
		rvc.useCustomCurrency = true;
		rvc.autogenerateShopPrices = true;
		rvc.successSound = (AudioClip)Resources.Load("Sounds/Success");
		rvc.denySound = (AudioClip)Resources.Load("Sounds/Deny");
		rvc.currencyLabel = Label("ShopCurrency", shop);
		// The multiplier panel, the lock marks and the three dialogs all start hidden.
		GameObject multiplier = Obj("MultiplierPanel", shop, false);
		rvc.multiplierLabel = Label("Multiplier", multiplier);
		rvc.simpleLockUI = Sprite("SimpleLock", shop, false).gameObject;
		rvc.shopLockUI = Sprite("ShopLock", shop, false).gameObject;
		rvc.simpleLockDialogUI = Obj("SimpleLockDialog", shop, false);
		Caption("SimpleLockText", rvc.simpleLockDialogUI, "Watch a video to unlock?", "Посмотреть видео, чтобы открыть?");
		Button("SimpleLockYes", rvc.simpleLockDialogUI, rvc.SimpleLockDialogYes);
		Button("SimpleLockNo", rvc.simpleLockDialogUI, rvc.CloseSimpleLockDialog);
		rvc.shopLockDialogUI = Obj("ShopLockDialog", shop, false);
		rvc.currentLockItemPriceLabel = Label("ShopLockPrice", rvc.shopLockDialogUI);
		rvc.buyPriceLabel = Label("ShopLockBuyPrice", rvc.shopLockDialogUI);
		Button("ShopLockYes", rvc.shopLockDialogUI, rvc.ShopLockDialogYes);
		Button("ShopLockNo", rvc.shopLockDialogUI, rvc.CloseShopLockDialog);
		rvc.rewardDialogUI = Obj("RewardDialog", shop, false);
		rvc.rewardAmountLabel = Label("RewardAmount", rvc.rewardDialogUI);
		Button("RewardYes", rvc.rewardDialogUI, rvc.RewardDialogYes);
		Button("RewardNo", rvc.rewardDialogUI, rvc.CloseRewardDialog);

		// One list of lock items: a skin that a video opens, then two bought with the currency. All
		// three are shown at once, so each has its own lock (a global lock stands for the one item
		// on show).
		ListOfList list = new ListOfList();
		TypeOfLock[] kinds = { TypeOfLock.SimpleLock, TypeOfLock.Shop, TypeOfLock.Shop };
		for (int i = 0; i < kinds.Length; i++) {
			// Every item starts locked, with its own lock overlay built hidden.
			LockItem item = Add<LockItem>("Skin" + (i + 1), shop);
			item.typeLock = kinds[i];
			item.lockOnStart = true;
			item.useGlobalLock = false;
			item.localLockUI = Sprite("Skin" + (i + 1) + "Lock", item.gameObject, false).gameObject;
			// The lock overlay holds the button that opens the lock dialog: an open item sells nothing.
			Button("Skin" + (i + 1) + "Buy", item.localLockUI, item.ShowLockDialog);
			list.listItems.Add(new ListItem { lockItem = item });
		}
		// This one list is the only entry of rvc.lockItems.
		rvc.lockItems = new List<ListOfList> { list };
		// Two time-based coin items, FreeCoins and VideoCoins, each clicked through its own
		// UIButton.
		foreach (TypeOfReward kind in new[] { TypeOfReward.Free, TypeOfReward.Video }) {
			TimeBasedItem tb = Add<TimeBasedItem>(kind + "Coins", shop);
			tb.rewardType = kind;
			tb.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(tb.Click));
		}
	}
}
