using UnityEngine;

/// <summary>
/// The screen: popups and their open state, tabs and their "new" markers, the boss and era
/// displays, the tutorial and comic panels, and the shared number and time formats.
/// </summary>
public class UIController : MonoBehaviour
{
	public static UIController Instance;

	public Transform menuPanel;
	public GameObject tutorialPanel;
	public UITable[] tables;
	public TabSwitcher tabSwitcher;

	public UI2DSprite bossIcon;
	public Sprite[] bossIcons;
	public GameObject bossButton;
	public GameObject noBossButton;

	public UI2DSprite eraFill;
	public UILabel eraLabel;
	public UI2DSprite specialFill;
	public UILabel specialLabel;

	public GameObject comic;
	public GameObject bossTutorial;
	public GameObject cardTutorial;
	public GameObject choicePanel;
	public GameObject planetButton;
	public GameObject backFromHallow;

	public enum Type
	{
		Default = 0,
		OfflineMoney,
		Roulette
	};

	bool[] windows = new bool[3];
	static readonly string[] suffixes = { "", "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff", "gg" };

	void Awake()
	{
		Instance = this;
	}

	public void SetWindowStatus(Type type, bool isOpen)
	{
		windows[(int)type] = isOpen;
	}

	public bool CheckWindowStatus(Type type)
	{
		return windows[(int)type];
	}

	/// <summary>
	/// Short money text: 950 stays "950", 4500 gives "4.5K", 1234567 gives "1.23M".
	/// </summary>
	public string MoneyParser(float val)
	{
		int i = 0;
		while (Mathf.Abs(val) >= 1000f && i < suffixes.Length - 1) {
			val /= 1000f;
			i++;
		}
		return i == 0 ? val.ToString("0") : val.ToString("0.##") + suffixes[i];
	}

	/// <summary>
	/// Countdown text: 3725 seconds gives "1:02:05", 125 gives "02:05".
	/// </summary>
	public string TimeParser(float seconds)
	{
		int s = Mathf.Max(0, (int)seconds);
		if (s >= 3600) return string.Format("{0}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60);
		return MinSec(s);
	}

	public string MinSec(float seconds)
	{
		int s = Mathf.Max(0, (int)seconds);
		return string.Format("{0:00}:{1:00}", s / 60, s % 60);
	}

	public void ActivateNew(int tab, bool isActive)
	{
		tabSwitcher.news[tab].SetActive(isActive);
	}

	/// <summary>
	/// 0 a plain rival, 1 a small boss, 2 a boss, 3 a golden rival.
	/// </summary>
	public void SetBossIcon(int index)
	{
		bossIcon.sprite2D = bossIcons[index];
	}

	/// <summary>
	/// A boss is on the road: the button that declines it shows.
	/// </summary>
	public void UpdateBossButton(bool isBoss)
	{
		noBossButton.SetActive(isBoss);
	}

	/// <summary>
	/// False after a boss was lost or declined: the button that brings it back shows.
	/// </summary>
	public void UpdateBossStatus(bool isBoss)
	{
		bossButton.SetActive(!isBoss);
		if (!isBoss) noBossButton.SetActive(false);
	}

	/// <summary>
	/// A new race: the player's car goes back to its place.
	/// </summary>
	public void ResetPositions()
	{
		GameController.Instance.hero.deltaPlayerX = 0;
	}

	/// <summary>
	/// Laps are counted one by one, the era's bounds in groups of 11 laps.
	/// </summary>
	public void UpdateEraStatus(int current, int required, int start)
	{
		int done = current - start * 11;
		int all = (required - start) * 11;
		eraFill.fillAmount = (float)done / all;
		eraLabel.text = done + "/" + all;
	}

	public void UpdateSpecialStatus(int current)
	{
		specialFill.fillAmount = current / 55f;
		specialLabel.text = current + "/55";
	}

	public void ShowTutorial(bool show)
	{
		tutorialPanel.SetActive(show);
	}

	public void ShowTab(int tab)
	{
		tabSwitcher.SwitchTab(tab);
	}

	public void ShowBossTutorial()
	{
		bossTutorial.SetActive(true);
		PlayerPrefs.SetInt("BossTutorial", 1);
	}

	public void ShowCardTutorial()
	{
		cardTutorial.SetActive(true);
	}

	public void ShowChoicePanel(bool show)
	{
		choicePanel.SetActive(show);
	}

	public void ShowPlanetButton(bool show)
	{
		planetButton.SetActive(show);
	}

	public void SetBackFromHallow(bool isActive)
	{
		backFromHallow.SetActive(isActive);
	}

	public void EndComic()
	{
		comic.SetActive(false);
		GameController.Instance.isComic = false;
		if (GameController.Instance.isTutorial) ShowTutorial(true);
	}
}
