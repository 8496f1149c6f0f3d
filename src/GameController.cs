using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's economy and race: money and crystals, taps and passive income, the boosts' factors,
/// the race speed, and the clock that keeps running while the game is closed.
/// </summary>
public class GameController : MonoBehaviour
{
	public static GameController Instance;

	public float money;
	public int crystals;

	/// <summary>
	/// Seconds on the game's own clock: it runs with unscaled time while the game is open and is
	/// moved on by the wall-clock time that passed while it was closed or paused. A first run
	/// starts two days in, so every cooldown whose save is missing (read as its own length) is
	/// over.
	/// </summary>
	public float globalTime;

	public float tapCd;
	public float totalMpt;
	public float totalMps;

	public float speed1 = 1;
	public float speed2 = 1;
	public float moneySmallMultiplier = 2;
	/// <summary>
	/// Rewards grow with passive income: at the base multiplier of 2, offline earnings
	/// (2 per second) pay about the passive income rate.
	/// </summary>
	public float globalPassiveBoost = 1;

	public float playerBoost = 1;
	public float playerNerf = 1;
	/// <summary>
	/// How fast the finish line scrolls toward the cars; 0 while nobody taps.
	/// </summary>
	public float finishSpeed;
	public int levelDistance;

	public CarJumping hero;
	public CarJumping enemy;
	public GameObject finish;
	public GameObject start;
	public UI2DSprite finishSprite;
	public UI2DSprite startSprite;

	public List<Upgrade> upgrades;
	public List<Upgrade> boosterUpgrades;
	public List<Upgrade> carUpgrades;
	public List<Upgrade> commonUpgrades;
	public List<Upgrade> petUpgrades;

	public FloatingText floatingText;
	public Teleport teleport;
	public UILabel moneyLabel;
	public UILabel crystalsLabel;

	public bool isTutorial;
	public bool isTutorialAnimatorActive;
	public bool isComic;
	public bool isHallow;
	public bool isXmas;
	public bool isCustomHeroChoice;
	public bool recentAds;

	float crit1, crit2, commonCrit, x2Money = 1;
	double clock; // globalTime kept in double: a float at two days in drops most of each frame's time
	float secondTimer, guiTimer, animatorTimer;
	bool isBuyTutorialShown;

	const float tapSpeed = 4f, maxFinishSpeed = 40f, finishDecay = 0.98f, tapPush = 10f, maxPush = 150f;
	const int baseDistance = 3000;

	void Awake()
	{
		Instance = this;
		money = PlayerPrefs.GetFloat("money", 0);
		crystals = PlayerPrefs.GetInt("crystals", 0);
		isTutorial = PlayerPrefs.GetInt("Tutorial", 0) == 0;
		isHallow = PlayerPrefs.GetInt("IsHallow", 0) == 1;
		isXmas = PlayerPrefs.GetInt("IsXmas", 0) == 1;
		isCustomHeroChoice = PlayerPrefs.GetInt("IsCustomHeroChoice", 0) == 1;
		clock = PlayerPrefs.GetFloat("ClockTime", 2 * 86400f);
		CatchUpClock();
		SetLevelDistance(1);
	}

	void Start()
	{
		// A premium card bought with crystals starts its boost.
		Abilities ab = Abilities.Instance;
		foreach (Upgrade u in upgrades) {
			if (u.group != UpgradeManager.Group.premium) continue;
			switch (u.type) {
				case 6: u.OnUpgrade = ab.smallCrit.myPremium.ActivateMe; break;
				case 7: u.OnUpgrade = ab.smallSpeed.myPremium.ActivateMe; break;
				case 8: u.OnUpgrade = ab.tapTap.myPremium.Activate50Taps; break;
				case 9: u.OnUpgrade = ab.moneyMultiplierSmall.myPremium.ActivateGoldRain; break;
				case 10: u.OnUpgrade = teleport.ActivateTeleport; break;
			}
		}
		UpdateUpgrades();
	}

	/// <summary>
	/// Adds the wall-clock seconds since the clock was last saved.
	/// </summary>
	void CatchUpClock()
	{
		long stamp;
		if (long.TryParse(PlayerPrefs.GetString("ClockStamp", ""), out stamp)) {
			double away = (DateTime.UtcNow.Ticks - stamp) / (double)TimeSpan.TicksPerSecond;
			if (away > 0) clock += away;
		}
		globalTime = (float)clock;
	}

	void Save()
	{
		PlayerPrefs.SetFloat("money", money);
		PlayerPrefs.SetInt("crystals", crystals);
		PlayerPrefs.SetFloat("ClockTime", globalTime);
		PlayerPrefs.SetString("ClockStamp", DateTime.UtcNow.Ticks.ToString());
	}

	public void AddMoney(float val)
	{
		money += val;
		StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalGold, val);
		AchieveManager.Instance.AddLevel(AchieveManager.Type.TotalGold, val);
		UpdateGUI(false);
	}

	/// <summary>
	/// What a coin pays: its value with the reward multipliers.
	/// </summary>
	public void AddTapMoney(float val)
	{
		AddMoney(val * moneySmallMultiplier * globalPassiveBoost);
	}

	public void AddOfflineMoney(int val)
	{
		AddTapMoney(val);
	}

	public void SpendMoney(float val)
	{
		money -= val;
		UpdateGUI(true);
	}

	public void AddCrystals(int val)
	{
		crystals += val;
		StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalCrystals, val);
		UpdateGUI(true);
	}

	public void SpendCrystals(int val)
	{
		crystals -= val;
		UpdateGUI(true);
	}

	/// <summary>
	/// The player's own tap.
	/// </summary>
	public void TapMoneyPlayer()
	{
		SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Tap"]);
		TapMoney();
	}

	/// <summary>
	/// A tap (automatic, or the player's) pays the money per tap, twice that when critical, and
	/// pushes the race on.
	/// </summary>
	public void TapMoney()
	{
		bool isCrit = UnityEngine.Random.Range(0f, 100f) < CritChance();
		AddMoney(isCrit ? totalMpt * 2 : totalMpt);
		floatingText.FloatingTap(isCrit);
		StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalTaps, 1);
		finishSpeed = Mathf.Min(finishSpeed + tapSpeed, maxFinishSpeed);
		hero.deltaPlayerX = Mathf.Min(hero.deltaPlayerX + tapPush, maxPush);
		hero.isJump = true;
		isTutorialAnimatorActive = true;
		animatorTimer = 1.125f;
	}

	/// <summary>
	/// A card bonus slot as a factor: slot 1 tap money, 2 passive income, 4 race speed, each point
	/// one percent (slot 3's points add to the crit chance, itself a percentage).
	/// </summary>
	float CardBonus(int slot)
	{
		return CardManager.Instance ? 1f + CardManager.Instance.bonuses[slot] / 100f : 1f;
	}

	float CritChance()
	{
		return crit1 + crit2 + commonCrit + (CardManager.Instance ? CardManager.Instance.bonuses[3] : 0);
	}

	public void ApplySpeed1(float val)
	{
		speed1 = val;
		ApplySpeed();
	}

	public void ApplySpeed2(float val)
	{
		speed2 = val;
		ApplySpeed();
	}

	void ApplySpeed()
	{
		playerBoost = Mathf.Max(speed1, speed2) * CardBonus(4);
	}

	public void ApplyCrit1(float val)
	{
		crit1 = val;
	}

	public void ApplyCrit2(float val)
	{
		crit2 = val;
	}

	public void ApplyX2Money(float val)
	{
		if (x2Money == val) return;
		x2Money = val;
		UpdateUpgrades();
	}

	public void ApplySmallMoney(float val)
	{
		moneySmallMultiplier = val;
	}

	public void SetLevelDistance(int val)
	{
		levelDistance = baseDistance * val;
	}

	public void ResetEnemy()
	{
		enemy.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Recomputes the totals from the cards: the tap card gives the money per tap, car, pet and
	/// common cards the passive income their text shows (the garage only lengthens the offline
	/// cap), the common crit cards their crit chance.
	/// </summary>
	public void UpdateUpgrades()
	{
		float mps = 0;
		commonCrit = 0;
		foreach (List<Upgrade> list in new[] { carUpgrades, petUpgrades, commonUpgrades }) {
			foreach (Upgrade u in list) {
				if (u.level > 0 && u.type != 19) mps += (u.group == UpgradeManager.Group.common ? u.fakeCommonBoost : u.boostCoeff * u.findMps) * 50000f;
				if (u.type == 11 || u.type == 14 || u.type == 16 || u.type == 18 || u.type == 22) commonCrit += 2f * u.level / u.maxLevel;
			}
		}
		totalMps = mps * x2Money * CardBonus(2);
		totalMpt = (1 + upgrades[0].upgradeBoost) * x2Money * CardBonus(1);
		globalPassiveBoost = Mathf.Max(1f, totalMps / 4f);
		ApplySpeed();
		StatisticsManager.Instance.SetStat(StatisticsManager.Type.tapMult, totalMpt);
		StatisticsManager.Instance.SetStat(StatisticsManager.Type.critChance, CritChance());
		StatisticsManager.Instance.SetStat(StatisticsManager.Type.speedBonus, playerBoost);
		UpdateGUI(false);
	}

	/// <summary>
	/// Refreshes the money and crystal labels and, with updateButtons, every buy button.
	/// </summary>
	public void UpdateGUI(bool updateButtons)
	{
		if (UIController.Instance) moneyLabel.text = UIController.Instance.MoneyParser(money);
		crystalsLabel.text = crystals.ToString();
		if (!updateButtons || UpgradeManager.Instance == null) return;
		foreach (List<Upgrade> list in new[] { upgrades, boosterUpgrades, carUpgrades, commonUpgrades, petUpgrades }) {
			foreach (Upgrade u in list) {
				if (u.group == UpgradeManager.Group.premium) u.CheckPremiumBuy();
				else u.CheckBuyButton();
			}
		}
	}

	/// <summary>
	/// The money label and the buy buttons: a x1 / x10 / max switch ends here.
	/// </summary>
	public void UpdateCurrencyGold()
	{
		UpdateGUI(true);
	}

	public void EndTutorial()
	{
		if (!isTutorial) return;
		isTutorial = false;
		PlayerPrefs.SetInt("Tutorial", 1);
		UIController.Instance.ShowTutorial(false);
	}

	public void SetHallow(bool val)
	{
		isHallow = val;
		PlayerPrefs.SetInt("IsHallow", val ? 1 : 0);
	}

	public void SetXmas(bool val)
	{
		isXmas = val;
		PlayerPrefs.SetInt("IsXmas", val ? 1 : 0);
	}

	public void SetPause(bool val)
	{
		Time.timeScale = val ? 0 : 1;
	}

	void Update()
	{
		clock += Time.unscaledDeltaTime;
		globalTime = (float)clock;
		tapCd -= Time.deltaTime;
		animatorTimer -= Time.deltaTime;
		if (animatorTimer <= 0) isTutorialAnimatorActive = false;

		// The tutorial comes back once the first upgrade is affordable.
		if (isTutorial && !isComic && !isBuyTutorialShown && money >= upgrades[0].cost) {
			isBuyTutorialShown = true;
			UIController.Instance.ShowTutorial(true);
		}

		secondTimer += Time.deltaTime;
		if (secondTimer >= 1f) {
			secondTimer -= 1f;
			if (totalMps > 0) AddMoney(totalMps * Mathf.Max(speed1, speed2));
			StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalTime, 1);
			AchieveManager.Instance.AddLevel(AchieveManager.Type.TimeInGame, 1);
			Save();
		}

		guiTimer -= Time.unscaledDeltaTime;
		if (guiTimer <= 0) {
			guiTimer = 0.25f;
			UpdateUpgrades();
			UpdateGUI(true);
		}
	}

	void FixedUpdate()
	{
		finishSpeed *= finishDecay;
		if (finishSpeed < 0.5f) finishSpeed = 0;
	}

	void OnApplicationPause(bool pause)
	{
		if (pause) Save();
		else CatchUpClock();
	}

	void OnApplicationQuit()
	{
		Save();
	}
}
