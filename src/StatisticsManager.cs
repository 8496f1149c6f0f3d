/*
 * Holds the 14 lifetime statistics. Awake builds one UI row per Type from statPrefab, loads each
 * value from PlayerPrefs and links its localized name. Set and Add change a value, refresh its
 * label and save it at once. Values are floats indexed by the Type's integer, so statInfos must
 * stay in Type order.
 */
using System.Collections.Generic;
using UnityEngine;
using GameToolkit.Localization;

public class StatisticsManager : MonoBehaviour {

	public static StatisticsManager Instance;

	void UpdateText(Type t) {
		// totalTime goes through TimeParser and totalGold through MoneyParser. Crit chance and
		// speed bonus show two decimals, and all others show the raw float.
		if (t == Type.totalTime) {
			statInfos[(int)t].label2.text = UIController.Instance.TimeParser(statInfos[(int)t].value);
		} else if (t == Type.totalGold) {
			statInfos[(int)t].label2.text = UIController.Instance.MoneyParser(statInfos[(int)t].value);
		} else if (t == Type.critChance || t == Type.speedBonus) {
			statInfos[(int)t].label2.text = statInfos[(int)t].value.ToString("0.00");
		} else {
			statInfos[(int)t].label2.text = statInfos[(int)t].value.ToString();
		}
	}

	public enum Type
	{
		totalTaps = 0,
		critChance,
		speedBonus,
		tapMult,
		chestsOpened,
		professorMoon,
		totalCards,
		maxLevel,
		totalGold,
		totalCrystals,
		totalRaces,
		totalBosses,
		rouletteTimes,
		totalTime
	};
	[System.Serializable]
	public class StatInfo
	{
		public Type type;
		public string name;
		public float value;
		public UILabel label;
		public UILabel label2;
	}
	public LocalizedAssetBase[] textAssets;

	[SerializeField]
	private GameObject statPrefab;
	[SerializeField]
	public UITable par;
	[SerializeField]
	private UIScrollView scrollView;
	public List<StatInfo> statInfos;
	string[] names = {"Total Taps", "Crit Chance", "Speed Bonus", "Tap Multiplier", "Chests Opened", "Professor Gifts", "Cards Found", "Max Level", "Gold Earned", "Crystals Earned", "Races Won", "Bosses Won", "Roulette Taps", "Total Time"};
	

	GameObject statRow;
	StatInfo statInfo;
 	
	public void SetStat(Type t, float val) {
		statInfos[(int)t].value = val;
		UpdateText(t);
		// The key uses the enum member name, for example stat_totalTaps, so renaming a member
		// orphans its saved value.
		PlayerPrefs.SetFloat("stat_" + statInfos[(int)t].type, statInfos[(int)t].value);
	}

	public void SetStat(Type t, int val) {
		// The int overloads work like the float ones; the value is stored as a float either way.
		statInfos[(int)t].value = val;
		UpdateText(t);
		PlayerPrefs.SetFloat("stat_" + statInfos[(int)t].type, statInfos[(int)t].value);
	}

	public void AddStat(Type t, float val) {
		statInfos[(int)t].value += val;
		UpdateText(t);
		PlayerPrefs.SetFloat("stat_" + statInfos[(int)t].type, statInfos[(int)t].value);
	}

	public void AddStat(Type t, int val) {
		statInfos[(int)t].value += val;
		UpdateText(t);
		PlayerPrefs.SetFloat("stat_" + statInfos[(int)t].type, statInfos[(int)t].value);
	}

	public int GetStat(Type t) {
		// The cast truncates, so a stored 2.75 is returned as 2.
		return (int)statInfos[(int)t].value;
	}


	// Use this for initialization
	void Awake () {
		Instance = this;
		statInfos = new List<StatInfo>();
		// The count 14 must match the number of Type members; names and textAssets are read by the
		// same index and need at least 14 entries.
		for (int i = 0; i < 14; i++) {
			statRow = Instantiate(statPrefab, par.gameObject.transform);
			statInfo = new StatInfo();
			statInfo.type = (Type)i;
			statInfo.name = names[i];
			statInfo.value = PlayerPrefs.GetFloat("stat_" + statInfo.type, 0);
			statInfo.label = statRow.GetComponent<StatPanel>().statName;
			statInfo.label2 = statRow.GetComponent<StatPanel>().statValue;
			statInfos.Add(statInfo);
			statRow.GetComponent<UIDragScrollView>().scrollView = scrollView;

			statInfo.label.text = statInfo.name;
			// Each textAssets entry must be a LocalizedText, or the cast throws.
			statInfo.label.gameObject.GetComponent<LocalizedTextBehaviour>().LocalizedAsset = (LocalizedText)textAssets[i];
			// Until a stat is first set or added, its label shows the raw float rather than the
			// UpdateText format.
			statInfo.label2.text = statInfo.value.ToString();
		}
		// Lays out the table once, after all rows have been added.
		par.Reposition();
	}
}
