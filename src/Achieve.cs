/*
 * Tracks one achievement's progress through five reward tiers and saves the running total and the
 * count of claimed tiers in PlayerPrefs, keyed by the achievement type. Callers feed progress
 * through AddLevel or SetLevel. Each change saves and then calls UpdateUI, which compares the
 * total with levels[rewardNum] to show or hide the claim button, fill bar, reward text and tier
 * dots. GetReward pays crystals, moves to the next tier and refreshes the same way. Load reads the
 * saved state and needs type set first, since both keys are built from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achieve : MonoBehaviour
{

    public AchieveManager.Type type;
    public float[] levels;
    public GameObject btnGet;
    public int crystals;


    /// <summary>
    /// Running progress total, compared against levels[rewardNum], so levels needs at least five
    /// entries.
    /// </summary>
    private float level;

    /// <summary>
    /// Number of tiers already claimed, from 0 to 5; at 5 UpdateUI switches to its completed
    /// branch.
    /// </summary>
    private int rewardNum;

    [Space(5)]
    public UI2DSprite icon;
    public UILabel label;
    public string achieveName;
    public Pet.CodeExamples localizator;
    public UILabel rewardAmount;
    public UI2DSprite statusFill;
    public GameObject[] dots;

    private GameController gameController;
    private UIController uiController;

    private bool isDot;

    void Start()
    {
        gameController = GameController.Instance;
        uiController = UIController.Instance;
    }

    public void Load()
    {
        level = 0;
        rewardNum = 0;
        level = PlayerPrefs.GetFloat("achieve_level_" + type.ToString(), 0);
        rewardNum = PlayerPrefs.GetInt("achieve_reward_" + type.ToString(), 0);

        UpdateUI();
    }

    void OnEnable()
    {
        UpdateUI();
    }

    void Save()
    {
        PlayerPrefs.SetFloat("achieve_level_" + type.ToString(), level);
        PlayerPrefs.SetInt("achieve_reward_" + type.ToString(), rewardNum);
    }

    /// <summary>
    /// Lets UpdateUI raise the new-item marker, ActivateNew(3, true), only once per reached tier;
    /// GetReward sets it back to true.
    /// </summary>
    private bool isShow = true;

    public void AddLevel(float val)
    {
        level += val;
        Save();
        UpdateUI();
    }

    public void AddLevel(int val)
    {
        level += val;
        Save();
        UpdateUI();
    }

    public void SetLevel(int val)
    {
        level = val;
        Save();
        UpdateUI();
    }

    public void GetReward()
    {
        // The reward grows with the tier: with rewardNum 2 the player gets (2 + 1) * 5 = 15
        // crystals. No threshold is checked here; the button is only activated by UpdateUI once
        // level reaches levels[rewardNum].
        gameController.AddCrystals((rewardNum + 1) * 5);
        uiController.ActivateNew(3, false);
        isShow = true;
        rewardNum++;
        Save();
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Load or OnEnable can run before Start has cached the controller, so it is fetched here
        // on demand.
        if (uiController == null)
        {
            uiController = UIController.Instance;
        }

        if (rewardNum < 5)
        {

            if (level < levels[rewardNum])
            {
                if (btnGet.gameObject.activeSelf)
                {
                    btnGet.SetActive(false);
                }
            }
            else
            {
                if (isShow)
                {
                    uiController.ActivateNew(3, true);
                    isShow = false;
                }

                if (!btnGet.gameObject.activeSelf)
                {
                    btnGet.SetActive(true);
                }
            }
            // Visual fields are only written while the object is shown; OnEnable calls UpdateUI
            // again so the panel catches up when opened.
            if (gameObject.activeInHierarchy)
            {
                // For example, level 30 against a threshold of 50 fills the bar to 0.6.
                statusFill.fillAmount = level / levels[rewardNum];
                rewardAmount.text = ((rewardNum + 1) * 5).ToString();

                localizator.SetVal(level, 5, levels[rewardNum], ": " + level + "/" + levels[rewardNum]);
                // For gold and time totals SetVal is called again with strings formatted by
                // MoneyParser or TimeParser instead of the raw numbers.
                if (type == AchieveManager.Type.TotalGold)
                {
                    localizator.SetVal(1, 5, 1, ": " + uiController.MoneyParser(level) + "/" + uiController.MoneyParser(levels[rewardNum]));
                }
                if (type == AchieveManager.Type.TimeInGame)
                {
                    localizator.SetVal(1, 5, 1, ": " + uiController.TimeParser(level) + "/" + uiController.TimeParser(levels[rewardNum]));
                }
            }



            for (int i = 0; i < dots.Length; i++)
            {
                // Dot i is lit for each claimed tier below it: rewardNum 2 lights dots 0 and 1.
                isDot = rewardNum > i;
                if (isDot)
                {
                    if (!dots[i].activeSelf)
                    {
                        dots[i].SetActive(true);
                    }
                }
                else
                {
                    if (dots[i].activeSelf)
                    {
                        dots[i].SetActive(false);
                    }
                }
            }
        }
        else
        {

            if (btnGet.gameObject.activeSelf)
            {
                btnGet.SetActive(false);
            }
            if (gameObject.activeInHierarchy)
            {

                statusFill.fillAmount = 1;
                rewardAmount.text = "";

                // After the last claim the text shows the final threshold levels[4] as both
                // values.
                localizator.SetVal(levels[4], 5, levels[4], ": " + levels[4] + "/" + levels[4]);
                if (type == AchieveManager.Type.TotalGold)
                {
                    localizator.SetVal(1, 5, 1, ": " + uiController.MoneyParser(level) + "/" + uiController.MoneyParser(levels[4]));
                }
                if (type == AchieveManager.Type.TimeInGame)
                {
                    localizator.SetVal(1, 5, 1, ": " + uiController.TimeParser(level) + "/" + uiController.TimeParser(levels[4]));
                }
            }
            for (int i = 0; i < dots.Length; i++)
            {
                if (!dots[i].activeSelf)
                {
                    dots[i].SetActive(true);
                }
            }
        }
    }
}
