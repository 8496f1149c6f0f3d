/*
 * Offers a chest through a rewarded video on a cooldown of freeCD seconds. pastTime is the global
 * game time of the last claim and is kept in PlayerPrefs under "AdsChestCD". Every frame, Update
 * derives the remaining cd from globalTime and pastTime and uses it to switch the shop button and
 * glow. Once a second it also refreshes the fader and the text. Click opens a confirmation window,
 * AdsYes hooks the AdMob events and shows the video, and AfterAds grants the prize, updates the
 * counters and restarts the cooldown.
 */
using Pet;
using UnityEngine;

public class AdsChest : MonoBehaviour {
    //визуальная часть
    public UI2DSprite fader;
    public UILabel cdText;
    public UIButton shopButton;
    public GameObject myButton;
    public GameObject light; // свечение кнопки

    //время смотреть рекламу
    public float cd;// секунды - ожидание nextChestTime - pastTime
    /// <summary>
    /// Awake overwrites this with 7200 before Start reads it.
    /// </summary>
    public float freeCD = 3600;// секунды между бонусами
    private float pastTime;//переменная, которая сохраняется 

    public GameObject confirmation;
    public UILabel moneyText;//стоимость сундука


    private GameController gameController;
    private UIController uiController;

    private GameObject newConf;
    private float textTimer;
    private float globalTime;
    private bool isDisabled = false;

    private void Awake()
    {
        freeCD = 7200;
    }

    private void Start()
    {
        gameController = GameController.Instance;
        // With no saved key, pastTime becomes freeCD. With freeCD 7200, cd = 7200 - (globalTime -
        // 7200), which reaches 0 only once globalTime is 14400.
        uiController = UIController.Instance;
        // вытягиваем из памяти
        pastTime = PlayerPrefs.GetFloat("AdsChestCD", freeCD);

    }

    void AbortedAds()
    {
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    void AfterAds()//Когда получаем вознаграждение за рекламу 
    {
        AchieveManager.Instance.AddLevel(AchieveManager.Type.ChestsOpened, 1);
        StatisticsManager.Instance.AddStat(StatisticsManager.Type.chestsOpened, 1);

        PrizeMenu.Instance.OpenMe(1875f, 5, 1f);

        //перезапускаем кд
        PlayerPrefs.SetFloat("AdsChestCD", globalTime);
        //let's check for sure 
        pastTime = PlayerPrefs.GetFloat("AdsChestCD", freeCD);
        // The value read back is replaced here, so the restart point is the globalTime cached by
        // the last Update.
        pastTime = globalTime;
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    public void AdsYes()//Подтверждение видео
    {
        if (Analytics.Instance)
        {
            Analytics.Instance.AddLog(new AnalitycsEvent("VideoChestYesClick"));
        }

        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;

        RewardedVideoController.Instance.ShowVideoBanner();

        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
        Destroy(newConf);
    }

    public void AdsNo()
    { } //отклоняем (0 функции = не уставнавливаем кулдаун

    //создание подтв
    public void Click()
    {
        newConf = Instantiate(confirmation, uiController.menuPanel);//создали окно

        // With both multipliers at 1, this is 1 * 1 * 10 * 300 * 10 / 4 = 7500.
        newConf.GetComponent<ConfirmationAds>().txtMoney.text =
            uiController.MoneyParser(
        gameController.moneySmallMultiplier * gameController.globalPassiveBoost * 10 * 300 * 10 / 4);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
    }

    private void Update()
    {
        textTimer -= Time.deltaTime;
        globalTime = gameController.globalTime;
        // A saved time later than the current global time is reset to freeCD.
        if (pastTime > globalTime)
            pastTime = freeCD;

        // Example: freeCD 7200, pastTime 1000 and globalTime 5000 give cd = 7200 - 4000 = 3200
        // seconds left.
        cd = freeCD - (globalTime - pastTime);

        if (cd <= 0)
        { //доступно - можно посмотреть
            // isDisabled records that this script turned the button off, so each state change runs
            // once, not every frame.
            if (isDisabled && !shopButton.isEnabled)
            {
                shopButton.isEnabled = true;
                isDisabled = false;
            }
            if (!light.activeSelf)
            {
                light.SetActive(true);
            }
        }
        else
        {//не доступно 
            if (!isDisabled && shopButton.isEnabled)
            {
                shopButton.isEnabled = false;
                isDisabled = true;
            }
            if (light.activeSelf)
            {
                light.SetActive(false);
            }
        }

        if (cdText.gameObject.activeInHierarchy && textTimer <= 0)
        {
            // The fill falls from 1 right after a claim toward 0; for example, cd 3600 of 7200
            // gives 0.5.
            fader.fillAmount = cd / freeCD; //можно посмотреть - 

            if (cd > 0)
                cdText.text = uiController.TimeParser(cd);
            else
                cdText.text = LocalizationManager.Instance.currentLocalization.language == SystemLanguage.Russian ? "БОНУС" : "BONUS";
            textTimer = 1;
        }
    }
}
