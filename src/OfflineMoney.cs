/*
 * Pays money for the time the game was away. The current GameController.globalTime is stored under
 * "GlobalTime" at each autosave interval once collection has run, and also on pause, quit and
 * destroy. Shortly after Start, GoMoney reads that time back, turns the gap into a payout capped
 * by the upgrade level, and opens the popup when the payout is large enough. GetX1, GetX2 and
 * GetX3 pay through AddOfflineMoney, and GetX2 pays again when its rewarded video is shown.
 * Resuming from a pause reruns Start, unless an ad was just recorded or the offline-money or
 * roulette window is open.
 */
using UnityEngine;
using System.Collections;

public class OfflineMoney : MonoBehaviour
{
    public Upgrade myUpgrade;

    public GameObject myPopup;
    public UILabel x1;
    public UILabel x2;
    public UILabel x3;
    public UILabel crPrice;

    public int price = 3;

    public float autosaveTime = 1f;
    private float autosaveTimer;

    private int yourMoney;

    private GameController gameController;
    private UIController uiController;

    private float pastTime;
    private float globalTime;

    private bool isCollected;

    void SetLabels(int val)
    {
        // Each label shows the payout times the small-money multiplier and the passive boost, at
        // 1, 2 and 3 times that amount.
        float res = val * gameController.moneySmallMultiplier * gameController.globalPassiveBoost;

        float xx1 = res * 1;
        float xx2 = res * 2;
        float xx3 = res * 3;

        x1.text = uiController.MoneyParser(xx1);
        x2.text = uiController.MoneyParser(xx2);
        x3.text = uiController.MoneyParser(xx3);
    }

    IEnumerator GoMoney()
    {
        yield return new WaitForSeconds(0.1f);

        pastTime = PlayerPrefs.GetFloat("GlobalTime", 0);
        globalTime = gameController.globalTime;

        if(pastTime > globalTime)
        {
            pastTime = globalTime;
        }

        int seconds = (int)(globalTime - pastTime);
        
        // The gap is capped at one hour plus a minute per upgrade level, so level 10 allows 4200
        // seconds.
        if(seconds > 3600f + 60f * myUpgrade.level) {
            seconds = 3600 + 60 * myUpgrade.level;
        }

        if(pastTime == 0) {
            seconds = 0;
        }

        // Integer division first: 4200 seconds gives 4200 / 30 × 60 = 8400; under 30 seconds gives
        // 0.
        yourMoney = seconds/30*60;
        // A payout of 240 or less, which means under 150 seconds away, or any payout during the
        // tutorial is zeroed and opens no popup.
        if(yourMoney <= 4f * 60 || gameController.isTutorial)
        {
            yourMoney = 0;
        }
        else
        {
            myPopup.SetActive(true);
            uiController.SetWindowStatus(UIController.Type.OfflineMoney, true);
        }
        
        SetLabels(yourMoney);
        isCollected = true;
    }

    void Start()
    {
        gameController = GameController.Instance;
        uiController = UIController.Instance;

        yourMoney = 0;
        StartCoroutine(GoMoney());
    }

    public void GetX1()
    {
        gameController.AddOfflineMoney(yourMoney);
    }

    void AbortedAds()
    {
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    void AfterAds()
    {
        gameController.AddOfflineMoney(yourMoney);

        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    public void GetX2()
    {
        if(Pet.Analytics.Instance)
            Pet.Analytics.Instance.AddLog(new Pet.AnalitycsEvent("GetOfflineMoneyX2"));

        gameController.AddOfflineMoney(yourMoney);

        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;
        
        RewardedVideoController.Instance.ShowVideoBanner();
    }

    public void GetX3()
    {
        if(Pet.Analytics.Instance)
            Pet.Analytics.Instance.AddLog(new Pet.AnalitycsEvent("GetOfflineMoneyX3"));

        gameController.AddOfflineMoney(yourMoney);

        // GetX3 always pays the base amount. With at least price crystals it also spends them and
        // adds twice the base, for three times the base in total.
        if(gameController.crystals >= price)
        {
            gameController.SpendCrystals(price);
            gameController.AddOfflineMoney(yourMoney * 2);
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            PlayerPrefs.SetFloat("GlobalTime", gameController.globalTime);
        }
        else
        {
            if(gameController)
            {
                // After an ad the clock is only saved again and Start is not rerun, so the time
                // spent watching is not counted as offline time.
                if(gameController.recentAds)
                {
                    PlayerPrefs.SetFloat("GlobalTime", gameController.globalTime);
                    gameController.recentAds = false;
                }
                else if(!uiController.CheckWindowStatus(UIController.Type.OfflineMoney) && !uiController.CheckWindowStatus(UIController.Type.Roulette))
                {
                    isCollected = false;
                    Start();
                }
            }
        }
    }

    void Update()
    {
        autosaveTimer += Time.deltaTime;

        if(autosaveTimer >= autosaveTime) 
        {
            autosaveTimer = 0;

            // The autosave waits until GoMoney has run, so the time stored in the last session is
            // read before it is overwritten.
            if(isCollected)
            {
                PlayerPrefs.SetFloat("GlobalTime", gameController.globalTime);
            }
        }
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetFloat("GlobalTime", gameController.globalTime);
    }

    void OnDestroy()
    {
        PlayerPrefs.SetFloat("GlobalTime", gameController.globalTime);
    }
}
