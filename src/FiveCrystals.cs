/*
 * Gates a crystal reward behind an hour-long cooldown measured against GameController.globalTime.
 * The last claim time is kept under "FiveCrystalsCD" and read in Start. OnClick opens a
 * confirmation panel, and AdsYes hooks AfterAds and AbortedAds to the AdMob video events and shows
 * a rewarded video. AfterAds grants the prize and restarts the cooldown. Update works out the
 * remaining cooldown each frame, shows the fader while it is positive, and refreshes the countdown
 * label once per second.
 */
using UnityEngine;

public class FiveCrystals : MonoBehaviour
{
    public GameObject fader;
    public UILabel cdText;

    public float freeCD = 3600f;
    public float cd;
    private float pastTime;

    private GameController gameController;
    private UIController uiController;

    private float textTimer;
    private float globalTime;

    public GameObject confirmation;
    GameObject newConf;

    void Start()
    {
        gameController = GameController.Instance;
        uiController = UIController.Instance;
        pastTime = PlayerPrefs.GetFloat("FiveCrystalsCD", freeCD);
    }

    void AbortedAds()
    {
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    public void AdsYes()
    {
        if(Pet.Analytics.Instance)
            Pet.Analytics.Instance.AddLog(new Pet.AnalitycsEvent("5CrystalsVideoAds"));

        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;

        RewardedVideoController.Instance.ShowVideoBanner();

        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
        Destroy(newConf);
    }

    public void AdsNo()
    {
        Destroy(newConf);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
    }

    void AfterAds()
    {
        PrizeMenu.Instance.OpenMe(0, PrizeMenu.Type.Crystals, 1);
        PlayerPrefs.SetFloat("FiveCrystalsCD", globalTime);
        pastTime = PlayerPrefs.GetFloat("FiveCrystalsCD", freeCD);
        pastTime = globalTime;

        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    void OnClick()
    {
        newConf = Instantiate(confirmation, uiController.menuPanel);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
    }

    void Update()
    {
        textTimer -= Time.deltaTime;
        globalTime = gameController.globalTime;
        // For example, with freeCD at 3600, a claim at clock 1000 and the clock now at 2800, cd =
        // 3600 − 1800 = 1800 seconds left. A stored claim time later than the clock is replaced by
        // freeCD before the subtraction.
        if(pastTime > globalTime) pastTime = freeCD;
        cd = freeCD - (globalTime - pastTime);

        if(cd <= 0)
        {
            if(fader.gameObject.activeSelf) fader.gameObject.SetActive(false);
        }
        else if(!fader.gameObject.activeSelf) fader.gameObject.SetActive(true);

        if(cdText.gameObject.activeInHierarchy && textTimer <= 0)
        {
            cdText.text = uiController.TimeParser(cd);
            textTimer = 1;
        }
    }
}
