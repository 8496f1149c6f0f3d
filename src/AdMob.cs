using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The project's ad class: shows rewarded videos and interstitials through the Google Mobile Ads
/// SDK. Each video request ends with exactly one of OnRewardedVideoShown (the reward was earned)
/// or OnRewardedVideoNotShown (closed early, or no video loaded).
/// </summary>
public class AdMob : MonoBehaviour
{
    public static AdMob Instance;

    public bool useRewardBasedVideo = true; //RewardedVideoController switches itself off without it

    public static event Action OnRewardedVideoShown;
    public static event Action OnRewardedVideoNotShown;

    private const string RewardedId = "ca-app-pub-3940256099942544/5224354917"; //rewarded video ad unit
    private const string InterstitialId = "ca-app-pub-3940256099942544/1033173712"; //interstitial ad unit

    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;
    private bool isWaiting; //a video was asked for and its result is not reported yet

    void Awake()
    {
        Instance = this;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewarded;
        rewardBasedVideo.OnAdClosed += HandleClosed;
        RequestVideo();
        RequestInterstitial();
    }

    void OnDestroy()
    {
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdRewarded -= HandleRewarded;
            rewardBasedVideo.OnAdClosed -= HandleClosed;
        }
    }

    void RequestVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), RewardedId);
    }

    void RequestInterstitial()
    {
        // An interstitial shows once, so a new one is loaded for the next time.
        interstitial = new InterstitialAd(InterstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowVideoBanner()
    {
        if (!useRewardBasedVideo || !rewardBasedVideo.IsLoaded())
        {
            Report(false);
            return;
        }
        isWaiting = true;
        SetRecentAds();
        rewardBasedVideo.Show();
    }

    public void ShowInterstitialBanner()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            SetRecentAds();
            interstitial.Show();
            RequestInterstitial();
        }
    }

    //the game goes to the background while an ad plays; OfflineMoney pays nothing for that time
    void SetRecentAds()
    {
        if (GameController.Instance)
        {
            GameController.Instance.recentAds = true;
        }
    }

    void HandleRewarded(object sender, Reward args)
    {
        if (isWaiting)
        {
            isWaiting = false;
            Report(true);
        }
    }

    //closed before the reward was earned, or after it (then already reported)
    void HandleClosed(object sender, EventArgs args)
    {
        // A video shows once, so the next one is loaded.
        RequestVideo();
        if (isWaiting)
        {
            isWaiting = false;
            Report(false);
        }
    }

    static void Report(bool isShown)
    {
        Action handler = isShown ? OnRewardedVideoShown : OnRewardedVideoNotShown;
        if (handler != null)
        {
            handler();
        }
    }
}
