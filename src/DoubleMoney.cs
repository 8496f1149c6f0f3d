/*
 * Doubles money income for 15 minutes as a reward for watching a rewarded video. ActivateMe opens
 * a confirmation panel. AdsYes subscribes AfterAds and AbortedAds to the AdMob video events and
 * shows the video, and whichever event fires unsubscribes both handlers. AfterAds starts a
 * 900-second period, which is saved under "X2Money" and restored in Start. Four times a second,
 * Update saves the time, swaps the activate and passive objects, and applies a money multiplier of
 * 2 or 1.
 */
using UnityEngine;
using Facebook.Unity;

public class DoubleMoney : MonoBehaviour
{
    bool isActive = false;

    public GameObject activate;
    public GameObject passive;

    public UI2DSprite fill;

    private GameController gameController;
    private float fillTimer;

    private float updateTimer;

    private float abilityTime = 15 * 60;

    public GameObject confirmation;
    GameObject newConf;

    void Start()
    {
        gameController = GameController.Instance;
        isActive = false;
        this.abilityTime = 0;
        abilityTime = PlayerPrefs.GetFloat("X2Money", 0);

        if(abilityTime > 0) isActive = true;
    }

    void AbortedAds()
    {
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    /// <summary>
    /// Setting both timers to 0.1 makes Update refresh the fill bar and the multiplier within a
    /// fraction of a second, instead of waiting out the 10-second fill interval.
    /// </summary>
    void AfterAds()
    {
        isActive = true;
        updateTimer = 0.1f;
        fillTimer = 0.1f;
        this.abilityTime = 15 * 60;

        passive.SetActive(true);
        activate.SetActive(false);

        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    public void AdsNo()
    {
        Destroy(newConf);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
    }

    public void AdsYes()
    {
        if(Pet.Analytics.Instance)
            Pet.Analytics.Instance.AddLog(new Pet.AnalitycsEvent("MoneyX2ButtonClick"));

        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;

        RewardedVideoController.Instance.ShowVideoBanner();

        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
        // The confirmation panel is destroyed at once. The reward arrives later, through AfterAds,
        // only if the video-shown event fires.
        Destroy(newConf);
    }

    public void ActivateMe()
    {
        newConf = Instantiate(confirmation, UIController.Instance.menuPanel);

        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
    }

    private void Save() {
        PlayerPrefs.SetFloat("X2Money", abilityTime);
    }

    // Update is called once per frame
    void Update()
    {
        abilityTime -= Time.deltaTime;
        fillTimer -= Time.deltaTime;
        updateTimer -= Time.deltaTime;

        if(updateTimer <= 0)
        {
            Save();
            if(fillTimer <= 0)
            {
                // The fill is the share of the 900 seconds that is left, so 450 seconds left gives
                // 0.5.
                fill.fillAmount = abilityTime / (15 * 60);
                fillTimer = 10;
            }

            if(abilityTime <= 0)
            {
                isActive = false;
                if(passive.activeInHierarchy) passive.SetActive(false);
                if(!activate.activeInHierarchy) activate.SetActive(true);
            }
            else
            {
                if(!passive.activeInHierarchy) passive.SetActive(true);
                if(activate.activeInHierarchy) activate.SetActive(false);
            }

            if(isActive) gameController.ApplyX2Money(2);
            else gameController.ApplyX2Money(1);

            updateTimer = 0.25f;
        }

    }
}
