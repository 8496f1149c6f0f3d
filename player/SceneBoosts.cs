/*
 * Builds the ability bar on the hud: four small timed abilities, each made by Ability with a
 * button, countdown label and cooldown shade, and four premium boosts that carry only a fill
 * sprite or an effect. Each small ability is tied to its upgrade card through the shared cards
 * dictionary and to a premium boost through myPremium, and is stored on the Abilities component.
 * It reads cards, which BuildUpgrades fills, and goldRain, which BuildRace sets, so both must run
 * before BuildBoosts. The DoubleMoney boost it makes is kept in doubleMoney for the ads manager
 * built later.
 */
using UnityEngine;
using static Kit;

/// <summary>
/// Scene 1: the small abilities with their cooldown shades, the premium boosts, double money.
/// </summary>
public static partial class Scenes
{
	static Abilities abilities;

	static void BuildBoosts()
	{
		GameObject bar = Obj("AbilityBar", hud);
		abilities = Add<Abilities>("Abilities", root);
		// The icon order (crit, taps, money, speed) is the same as the num 0 to 3 that each
		// Ability call below passes to its ClickCD.
		abilities.icons = new[] { Art("SmallCritIcon"), Art("TapTapIcon"), Art("MoneyMultIcon"), Art("SmallSpeedIcon") };
		abilities.confirmation = Confirmation<ConfirmationAblis>("AbilityConfirm", "Watch a video to end the cooldown?", "Посмотреть видео, чтобы сбросить перезарядку?", c => c.AdsYes);
		ConfirmationAblis ca = abilities.confirmation.GetComponent<ConfirmationAblis>();
		ca.timer = Label("AbilityConfirmTime", ca.gameObject);
		ca.icon = Sprite("AbilityConfirmIcon", ca.gameObject);

		BigCrit bigCrit = Add<BigCrit>("BigCrit", bar);
		bigCrit.myUpgrade = cards[6];
		bigCrit.myFades = new[] { Sprite("BigCritFill", bigCrit.gameObject) };
		BigSpeed bigSpeed = Add<BigSpeed>("BigSpeed", bar);
		bigSpeed.myUpgrade = cards[7];
		bigSpeed.myFades = new[] { Sprite("BigSpeedFill", bigSpeed.gameObject) };
		bigSpeed.myEffect = Obj("SpeedEffect", root);
		bigSpeed.myEffect.AddComponent<ParticleSystem>();
		bigSpeed.myEffect.AddComponent<ParticleSystemRenderer>();
		bigSpeed.myEffect.AddComponent<ParticleNoTimeScale>();
		FiftyTaps fifty = Add<FiftyTaps>("FiftyTaps", bar);
		fifty.myUpgrade = cards[8];
		fifty.myFades = new[] { Sprite("FiftyTapsFill", fifty.gameObject) };
		gc.teleport = Add<Teleport>("Teleport", bar);
		gc.teleport.myEffect = Obj("TeleportEffect", root, false);
		gc.teleport.myEffect.AddComponent<AutoHidePopup>().timer = 1f;
		// The premium boosts get no buttons of their own here: one zero-length array is shared by
		// all four, and the teleport also gets an empty fades array, so none of these fields is
		// left null.
		bigCrit.myBtns = bigSpeed.myBtns = fifty.myBtns = gc.teleport.myBtns = new UIButton[0];
		gc.teleport.myFades = new UI2DSprite[0];

		SmallCrit smallCrit = Ability<SmallCrit>("SmallCrit", bar, 0, out UIButton btn, out UI2DSprite shade, out UILabel time);
		smallCrit.myUpgrade = cards[2];
		smallCrit.myBtns = new[] { btn };
		smallCrit.myFades = new[] { shade };
		smallCrit.myCDs = new[] { time };
		smallCrit.myPremium = bigCrit;
		btn.onClick.Add(new EventDelegate(smallCrit.ActivateMe));
		abilities.smallCrit = smallCrit;

		// The tap area sits under the same parent as the gold rain, the coin area, and reuses its
		// coin prefab.
		TapTap tap = Add<TapTap>("TapArea", goldRain.parent);
		tap.gameObject.AddComponent<UIButton>();
		tap.parent = goldRain.parent;
		tap.prefab = goldRain.prefab;
		// A finger sprite made without a parent, set to destroy itself 0.5 s after it shows,
		// becomes the prefab that a tap spawns.
		GameObject finger = Sprite("Finger", (GameObject)null).gameObject;
		AutoHidePopup hide = finger.AddComponent<AutoHidePopup>();
		hide.toDestroy = true;
		hide.timer = 0.5f;
		tap.tapPrefab = Engine.MakePrefab(finger);
		// The button starts AutoTaps, but the upgrade, shade, countdown and premium boost go on
		// the TapTap area that it drives.
		AutoTaps auto = Ability<AutoTaps>("TapTap", bar, 1, out btn, out shade, out time);
		auto.taptap = tap;
		btn.onClick.Add(new EventDelegate(auto.ActivateAutoTaps));
		tap.myUpgrade = cards[3];
		tap.myBtns = new[] { btn };
		tap.myFades = new[] { shade };
		tap.myCDs = new[] { time };
		tap.myPremium = fifty;
		abilities.tapTap = tap;

		MoneyMultiplierSmall mult = Ability<MoneyMultiplierSmall>("MoneyMult", bar, 2, out btn, out shade, out time);
		mult.myUpgrade = cards[4];
		mult.myBtns = new[] { btn };
		mult.myFades = new[] { shade };
		mult.myCDs = new[] { time };
		mult.myPremium = goldRain;
		btn.onClick.Add(new EventDelegate(mult.ActivateMe));
		abilities.moneyMultiplierSmall = mult;

		SmallSpeed speed = Ability<SmallSpeed>("SmallSpeed", bar, 3, out btn, out shade, out time);
		speed.myUpgrade = cards[5];
		speed.myBtns = new[] { btn };
		speed.myFades = new[] { shade };
		speed.myCDs = new[] { time };
		speed.myPremium = bigSpeed;
		btn.onClick.Add(new EventDelegate(speed.ActivateMe));
		abilities.smallSpeed = speed;

		DoubleMoney dm = doubleMoney = Add<DoubleMoney>("DoubleMoneyBoost", hud);
		dm.activate = Button("DoubleMoney", dm.gameObject, dm.ActivateMe).gameObject;
		dm.passive = Obj("DoubleMoneyActive", dm.gameObject);
		dm.fill = Sprite("DoubleMoneyFill", dm.passive);
		dm.confirmation = Confirmation<ConfirmationDouble>("DoubleConfirm", "Watch a video to double your income for 15 minutes?", "Посмотреть видео и удвоить доход на 15 минут?", c => c.AdsYes);
	}

	/// <summary>
	/// An ability's button with its countdown, and the cooldown shade that takes its touches
	/// (ClickCD) while it fills.
	/// </summary>
	static T Ability<T>(string name, GameObject bar, int num, out UIButton btn, out UI2DSprite shade, out UILabel time) where T : MonoBehaviour
	{
		GameObject slot = Obj(name + "Slot", bar);
		btn = Button(name + "Button", slot);
		time = Label(name + "Time", btn.gameObject);
		shade = Fader(name + "Shade", slot, btn.gameObject);
		shade.gameObject.AddComponent<ClickCD>().num = num;
		return slot.AddComponent<T>();
	}
}
