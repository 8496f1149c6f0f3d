/*
 * Offers a free chest on a cooldown measured against GameController.globalTime, with the last
 * claim time kept under "FreeChestCD". Awake sets the cooldown to six hours before Start reads the
 * saved time, so the saved default and Update both use that value. Click counts the chest in
 * achievements and statistics, opens the prize menu and restarts the cooldown from the current
 * clock. Update shows the claim button and light once the cooldown is over, and otherwise hides
 * them and disables the shop button.
 */
using UnityEngine;

public class FreeChest : MonoBehaviour
{
    public UI2DSprite fader;
    public UILabel cdText;
    public UIButton shopButton;

    public GameObject myButton;
    public GameObject light;

    public float freeCD = 3600f;
    public float cd;
    private float pastTime;

    private GameController gameController;
    private UIController uiController;

    private float textTimer;
    private float globalTime;
    private bool isDisabled;

    void Awake()
    {
        freeCD = 21600f;
    }

    void Start()
    {
        gameController = GameController.Instance;
        uiController = UIController.Instance;
        pastTime = PlayerPrefs.GetFloat("FreeChestCD", freeCD);
    }

    public void Click()
    {
        AchieveManager.Instance.AddLevel(AchieveManager.Type.ChestsOpened, 1);
        StatisticsManager.Instance.AddStat(StatisticsManager.Type.chestsOpened, 1);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);

        PrizeMenu.Instance.OpenMe(562.5f, PrizeMenu.Type.Chest, 1);

        PlayerPrefs.SetFloat("FreeChestCD", globalTime);
        pastTime = PlayerPrefs.GetFloat("FreeChestCD", freeCD);
        pastTime = globalTime;

        if(Pet.Analytics.Instance)
            Pet.Analytics.Instance.AddLog(new Pet.AnalitycsEvent("FreeChestClick"));
    }

    void Update()
    {
        textTimer -= Time.deltaTime;
        globalTime = gameController.globalTime;
        if(pastTime > globalTime) pastTime = freeCD;
        cd = freeCD - (globalTime - pastTime);

        if(cd <= 0)
        {
            // isDisabled records that this script turned the shop button off, so the script
            // re-enables only a button it disabled itself.
            if(isDisabled && !shopButton.isEnabled)
            {
                shopButton.isEnabled = true;
                isDisabled = false;
            }

            if(!myButton.activeSelf) myButton.SetActive(true);
            if(!light.activeSelf) light.SetActive(true);
        }
        else
        {
            if(!isDisabled && shopButton.isEnabled)
            {
                shopButton.isEnabled = false;
                isDisabled = true;
            }

            if(myButton.activeSelf) myButton.SetActive(false);
            if(light.activeSelf) light.SetActive(false);
        }

        if(cdText.gameObject.activeInHierarchy && textTimer <= 0)
        {
            // Once a second the fader shows the share of the cooldown that is left, so 10800 of
            // 21600 seconds gives 0.5. The label shows the remaining time, or a localized "free"
            // text once the cooldown is over.
            fader.fillAmount = cd / freeCD;
            if(cd > 0) cdText.text = uiController.TimeParser(cd);
            else
            {
                if(Pet.LocalizationManager.Instance.currentLocalization.language == SystemLanguage.Russian)
                    cdText.text = "ПОДАРОК";
                else cdText.text = "FREE";
            }
            textTimer = 1;
        }
    }
}
