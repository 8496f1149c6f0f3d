/*
 * Lets the player clear one ability's cooldown by watching a rewarded video. ActivateMe stores the
 * chosen index and, when that booster's level is above zero, opens a confirmation window. AdsYes
 * subscribes AfterAds and AbortedAds to the AdMob events and requests the video. AfterAds zeroes
 * the stored and live cooldown for the chosen ability, and either handler then unsubscribes both.
 * While the window's label is visible, Update rewrites the remaining cooldown about once a second.
 */
using UnityEngine;

public class Abilities : MonoBehaviour {
    public static Abilities Instance;

    /// <summary>
    /// Index 0 to 3 into the four abilities, shared by ActivateMe, AfterAds and Update; it also
    /// indexes boosterUpgrades and icons.
    /// </summary>
    private int chosenAbility;

    [Header("Basic")]
    public SmallCrit smallCrit;
    public TapTap tapTap;
    public MoneyMultiplierSmall moneyMultiplierSmall;
    public SmallSpeed smallSpeed;

    //настройки подтверждения
    [Space(5)]
    public GameObject confirmation;
    public UILabel timer;
    public UI2DSprite icon;
    public Sprite[] icons;


    private UIController uiController;
    /// <summary>
    /// Current confirmation window; AdsYes and AdsNo destroy it.
    /// </summary>
    private GameObject newConf;
    private float textTimer;
    private void Awake()
    {
        Instance = this;
    }

    void Start () {
        uiController = UIController.Instance;
    }

    void AbortedAds()
    {
        // Both handlers are removed together, so an unfinished video leaves no pending reset for a
        // later video.
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    /// <summary>
    /// Uses chosenAbility as it is when the video ends, not as it was when the video was requested.
    /// </summary>
    void AfterAds()
    {
        // Both the PlayerPrefs key and the component's pastTime are set to 0, so the saved value
        // and the in-memory value agree.
        switch (chosenAbility)
        {
            case 0://Small Crit 
                PlayerPrefs.SetFloat("SmallCritCD", 0);
                smallCrit.pastTime = 0;
                break;
            case 1://Tap Tap
                PlayerPrefs.SetFloat("TapTapCD", 0);
                tapTap.pastTime = 0;
                break;
            case 2://Money mult 
                PlayerPrefs.SetFloat("MoneyMultCD", 0);
                moneyMultiplierSmall.pastTime = 0;
                break;
            case 3://Small speed 
                PlayerPrefs.SetFloat("SmallSpeedCD", 0);
                smallSpeed.pastTime = 0;
                break;
            default:
                break;
        }
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    public void AdsNo()
    {
        Destroy(newConf);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
    }//окно подтверждения

    //Подтверждение видео
    public void AdsYes()
    {
        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;

        RewardedVideoController.Instance.ShowVideoBanner();

        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
        Destroy(newConf);
    }

    public void ActivateMe(int ability)
    {
        // Setting this to 0 makes the next Update write the label at once, without a one-second
        // wait.
        textTimer = 0;
        chosenAbility = ability;

        // A confirmation is created only for abilities with a level above 0, but chosenAbility is set
        // either way.
        if (GameController.Instance.boosterUpgrades[chosenAbility].level > 0)
        {

            //sound  ///create confirmation 
            newConf = Instantiate(confirmation, uiController.menuPanel);
            // The timer field is pointed at the new window's label, replacing the previous one.
            timer = newConf.GetComponent<ConfirmationAblis>().timer;
            newConf.GetComponent<ConfirmationAblis>().icon.sprite2D = icons[chosenAbility];

            SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
        }
    }

    private void Update()
    {
        // This countdown throttles label updates: after each write it is set to 1, so at 60 fps
        // the text changes about every 60 frames.
        textTimer -= Time.deltaTime;
        // The Unity bool conversion of timer is false once its window is destroyed, so no text is
        // written then.
        if (timer && timer.gameObject.activeInHierarchy)
            if (chosenAbility > -1 && newConf && textTimer <= 0)
            {
                switch (chosenAbility)
                {
                    case 0://Small Crit 
                        timer.text = uiController.MinSec(smallCrit.cooldown);
                        break;
                    case 1://Tap Tap
                        timer.text = uiController.MinSec(tapTap.cooldown);
                        break;
                    case 2://Money mult 
                        timer.text = uiController.MinSec(moneyMultiplierSmall.cooldown);
                        break;
                    case 3://Small speed 
                        timer.text = uiController.MinSec(smallSpeed.cooldown);
                        break;
                    default:
                        break;
                }
                textTimer = 1;
            }
    }
}
