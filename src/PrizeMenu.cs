/*
 * Prize popup singleton. Awake registers the instance and hides the popup. OpenMe stores the
 * prize, fills the crystal and gold labels and shows one of three windows. GetPrize plays a sound,
 * spawns the rewards through goldRain and closes the popup.
 */
using UnityEngine;

public class PrizeMenu : MonoBehaviour {

	public static PrizeMenu Instance;

	/// <summary>
	/// Crystal counts of the fixed prizes: the free chest pays one, the five-crystals offer five.
	/// </summary>
	public static class Type {
		public const int Chest = 1;
		public const int Crystals = 5;
	}

	GameController gameController;
	UIController uiController;

	public GameObject[] windows;
	public UILabel[] crAmounts;
	public UILabel[] goldAmounts;
	public GoldRain goldRain;

	public int crystalsAmount;
	public float goldAmount;

	// Use this for initialization
	void Awake () {
		// Registering before hiding lets other code reach the hidden menu through Instance and
		// open it.
		Instance = this;
		gameObject.SetActive(false);
	}

	void Start() {
		gameController = GameController.Instance;
		uiController = UIController.Instance;
	}

	public void OpenMe(float gold, int crystals, float goldMult = 1) {
		// On the first call the object is still inactive from Awake, so Start has not run and the
		// controllers must be fetched here.
		if (gameController == null) {
			gameController = GameController.Instance;
		}
		if (uiController == null) {
			uiController = UIController.Instance;
		}
		int i = 0;

		crystalsAmount = crystals;
		// goldAmount keeps only gold times goldMult, while the label shows 4 times that with both
		// game multipliers. For example, gold 10 and goldMult 2 store 20, and with both
		// multipliers at 1 the label shows 80.
		goldAmount = gold * goldMult;
		gameObject.SetActive(true);

		for (i = 0; i < crAmounts.Length; i++) {
			crAmounts[i].text = crystals.ToString();
		}

		for (i = 0; i < goldAmounts.Length; i++) {
			goldAmounts[i].text = uiController.MoneyParser(4 * gold * goldMult * gameController.moneySmallMultiplier * gameController.globalPassiveBoost);
		}

		for (i = 0; i < windows.Length; i++) {
			windows[i].SetActive(false);
		}

		// windows[2] is for crystals plus at least 1 gold, windows[1] is for crystals alone, and
		// windows[0] is for everything else, including zero crystals. windows therefore needs at
		// least three entries.
		if (crystals > 0 && gold >= 1) {
			windows[2].SetActive(true);
		} else if (crystals > 0) {
			windows[1].SetActive(true);
		} else {
			windows[0].SetActive(true);
		}
	}

	public void GetPrize () {
		SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Prize"]);
		goldRain.SpawnOnFinish(crystalsAmount, 1, true);
		// goldRain always gets the crystal call. The gold call, with 4 and goldAmount, is made
		// only when goldAmount exceeds 2.
		if (goldAmount > 2) {
			goldRain.SpawnOnFinish(4, goldAmount, false);
		}
		gameObject.SetActive(false);
	}
}
