/*
 * Configures upgrades and the buy-amount toggle. Awake copies each UpgradeInfo's costs, boosts,
 * name, localization, type, group, limit and icon into its linked Upgrade. It also fills
 * fakeMultPow with powers of fakeMult. The three Set methods cycle the mode x1 → x10 → max → x1
 * through isX10 and isMax, then refresh the upgrade rows and the gold display.
 */
using UnityEngine;
using GameToolkit.Localization;

public class UpgradeManager : MonoBehaviour {

	public static UpgradeManager Instance;

	public UpgradeInfo[] upgradeInfos;

	public Sprite progressBack1;
	public Sprite progressBack2;

	public Sprite progressFill1;
	public Sprite progressFill2;

	public float [] costMult;
	public LocalizedAssetBase[] textAssets;

	public bool isX10;
	public bool isMax;
	public GameObject x1;
	public GameObject x10;
	public GameObject xMax;
	public GameObject x1_;
	public GameObject x10_;
	public GameObject xMax_;

	/// <summary>
	/// Any values set in the inspector are replaced in Awake.
	/// </summary>
	public float[] fakeMultPow;
	float fakeMult = 1.01251f;

	public enum Group
	{
		tap = 0,
		boosters,
		premium,
		car,
		common,
		pets
	};
	public enum Tab
	{
		panel1 = 0,
		panel2
	};

	[System.Serializable]
	public class UpgradeInfo
	{
		public Tab tab;
		public Group group;
		public string name;
		public int type;
		public int maxLevel;
		public float basicCost;
		public float costCoeff;
		public float basicBoost;
		public float boostCoeff;
		public Upgrade link;
		public Sprite icon;
		public float mps;
	}

	void UpdateUpgradesUI() {
		GameController g = GameController.Instance;
		// Only upgrades[0] of the main list is refreshed, while the booster, car, common and pet
		// lists are refreshed in full.
		g.upgrades[0].UpdateUI();
		for (int i = 0; i < g.boosterUpgrades.Count; i++) {
			g.boosterUpgrades[i].UpdateUI();
		}
		for (int i = 0; i < g.carUpgrades.Count; i++) {
			g.carUpgrades[i].UpdateUI();
		}
		for (int i = 0; i < g.commonUpgrades.Count; i++) {
			g.commonUpgrades[i].UpdateUI();
		}
		for (int i = 0; i < g.petUpgrades.Count; i++) {
			g.petUpgrades[i].UpdateUI();
		}
		g.UpdateCurrencyGold();
	}

	/// <summary>
	/// Each method is named after the mode it leaves: SetX1 switches to x10, SetX10 to max and
	/// SetMax back to x1. Each one swaps both sets of button objects.
	/// </summary>
	public void SetX1() {
		isX10 = true;
		isMax = false;
		x1.SetActive(false);
		x10.SetActive(true);
		x1_.SetActive(false);
		x10_.SetActive(true);
		UpdateUpgradesUI();
	}

	public void SetX10() {
		isX10 = false;
		isMax = true;
		x10.SetActive(false);
		xMax.SetActive(true);
		x10_.SetActive(false);
		xMax_.SetActive(true);
		UpdateUpgradesUI();
	}
	public void SetMax() {
		isX10 = false;
		isMax = false;
		xMax.SetActive(false);
		x1.SetActive(true);
		xMax_.SetActive(false);
		x1_.SetActive(true);
		UpdateUpgradesUI();
	}

	void Awake() {				
		Instance = this;

		for (int i = 0; i < upgradeInfos.Length; i++) {
			UpgradeInfo info = upgradeInfos[i];
			info.link.basicBoost = info.basicBoost;
			info.link.basicCost = info.basicCost;
			info.link.boostCoeff = info.boostCoeff;
			info.link.costCoeff = info.costCoeff;
			info.link.myName.text = info.name.ToString();
			// textAssets must line up with upgradeInfos by index and be at least as long.
			info.link.nameLocalizator.textAsset = textAssets[i];
			info.link.type = info.type;
			info.link.group = info.group;
			info.link.maxLevel = info.maxLevel;
			info.link.icon.sprite2D = info.icon;
			info.link.mps = info.mps;
		}
		// Fills a table of fakeMult raised to each index from 0 to 9999; for example, index 100
		// holds about 3.47.
		fakeMultPow = new float[10000];
		for (int i = 0; i < fakeMultPow.Length; i++) {
			fakeMultPow[i] = Mathf.Pow(fakeMult, i);
		}
	}
}
