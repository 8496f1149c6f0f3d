/*
 * A professor reward offered behind a rewarded video. Each time the object is enabled it rolls a
 * prize and shows its icon and amount. Click subscribes to the ad result events and plays the
 * video. On success AfterAds records the stats, grants the prize and destroys the object; on
 * failure AbortedAds unsubscribes and destroys it without a prize.
 */
using UnityEngine;
using System;

public class ProfessorReward : MonoBehaviour {

	public SmallCrit smallCrit;
	public TapTap tapTap;
	public MoneyMultiplierSmall moneyMult;
	public SmallSpeed smallSpeed;
	public UI2DSprite icon;
	public Sprite[] icons;
	public UILabel quant;
	int type;
	float amount;
	enum Type {
		crit = 0,
		tap,
		mult,
		speed,
		gold,
		crystal
	}
	Abilities abilities;
	// Use this for initialization
	void Awake () {
		// Replaces the four inspector references with the abilities held by Abilities.Instance, so
		// that instance must exist before this object wakes.
		abilities = Abilities.Instance;
		smallCrit = abilities.smallCrit;
		tapTap = abilities.tapTap;
		moneyMult = abilities.moneyMultiplierSmall;
		smallSpeed = abilities.smallSpeed;
	}
	void OnEnable () {
		amount = 0;
		// Rolls 0–9 (the upper bound is exclusive). Rolls 0–3 map straight to crit, tap, mult and
		// speed, 4–6 give gold and 7–9 give crystals. Before the fallback below, that is 10% per
		// buff, 30% gold and 30% crystals.
		int roll = UnityEngine.Random.Range(0, 10);
		quant.text = string.Empty;
		type = roll;
		if (roll >= 7) {
			type = (int)Type.crystal;
		} else if (roll >= 4) {
			type = (int)Type.gold;
		} 
		// A buff whose upgrade is still at level 0 becomes gold. For example, roll 2 with
		// moneyMult at level 0 shows and pays gold.
		if ((type == (int)Type.crit && smallCrit.myUpgrade.level == 0)
			|| (type == (int)Type.tap && tapTap.myUpgrade.level == 0)
			|| (type == (int)Type.mult && moneyMult.myUpgrade.level == 0)
			|| (type == (int)Type.speed && smallSpeed.myUpgrade.level == 0)) {
			type = (int)Type.gold;
		}
		// icons must follow the Type order and hold at least six sprites.
		icon.sprite2D = icons[type];
		if (type == (int)Type.gold) {
			// The gold base is fixed. The label shows four times the base with the current
			// multipliers, while GivePrize passes only the base to goldRain.
			amount = 1687.5f;
			quant.text = UIController.Instance.MoneyParser(4 * amount * GameController.Instance.moneySmallMultiplier * GameController.Instance.globalPassiveBoost);
		}
		if (type == (int)Type.crystal) {
			// The label text 3 matches the crystal count that GivePrize passes to goldRain.
			quant.text = "3";
		}
	}

	void GivePrize() {
		switch (type) {
			case (int)Type.crit:
				smallCrit.ActivateMe();
				break;
			case (int)Type.tap:
				tapTap.ActivateMe();
				break;
			case (int)Type.mult:
				moneyMult.ActivateMe();
				break;
			case (int)Type.speed:
				smallSpeed.ActivateMe();
				break;
			case (int)Type.gold:
				PrizeMenu.Instance.goldRain.SpawnOnFinish(4, amount, false);
				break;
			case (int)Type.crystal:
				PrizeMenu.Instance.goldRain.SpawnOnFinish(3, 1, true);
				break;
		}
	}

	private void AbortedAds() {
		// Both handlers are removed before destroying, so the static AdMob events keep no
		// reference to this object.
		AdMob.OnRewardedVideoShown -= AfterAds;
		AdMob.OnRewardedVideoNotShown -= AbortedAds;
		Destroy(gameObject);
	}

	void AfterAds() {
		StatisticsManager.Instance.AddStat(StatisticsManager.Type.professorMoon, 1);
		AchieveManager.Instance.AddLevel(AchieveManager.Type.PrizesOpened, 1);
		GivePrize();
		AdMob.OnRewardedVideoShown -= AfterAds;
		AdMob.OnRewardedVideoNotShown -= AbortedAds;
		Destroy(gameObject);
	}

	public void Click () {
		// The ad request is logged only when the analytics instance exists.
		if (Pet.Analytics.Instance) {
            Pet.Analytics.Instance.AddLog(new Pet.AnalitycsEvent("ProfessorCarVideoAds"));
        }
		// Subscribes before showing the video so no result is missed, once however often it is pressed.
		AdMob.OnRewardedVideoShown -= AfterAds;
		AdMob.OnRewardedVideoNotShown -= AbortedAds;
		AdMob.OnRewardedVideoShown += AfterAds;
		AdMob.OnRewardedVideoNotShown += AbortedAds;
		RewardedVideoController.Instance.ShowVideoBanner();
	}
}
