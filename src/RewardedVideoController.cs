using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single controller reached through Instance. It owns the coin balance saved under "shopcurrency",
/// the current lock item, and the lock, shop and reward dialogs.
/// </summary>
public class RewardedVideoController : MonoBehaviour
{
    public static RewardedVideoController Instance;
    [Header("Clear All Player Prefs")]
    public bool clearPrefsOnStart; //erase all user prefs on game start
    public bool debug; //debug mode gives a coin bonus when the vault is empty

    [Header("LockItem Settings")]
    public bool noLockItems; //do you want to use lock items in this project?
    public List<ListOfList> lockItems = new List<ListOfList>(); //lock items mass with multipliers on lock items
    /// <summary>
    /// Entry k goes to the k-th item of every list. Lists longer than this array log an error for
    /// the extra items.
    /// </summary>
    public float[] itemsRewardMultiplier = new float[] { 1f, 1.25f, 1.25f, 2f, 3f, 4f, 5f}; //reward multipliers [1f] mean they are the single           
    public delegate void RVLoadedEvent(); //event = RewardedVideoController is ready / has loaded
    public static event RVLoadedEvent OnRewardedVideoControllerLoad;
    public LockItem currentLockItem; //current manufacturing item

    [Header("Shop Settings")]
    //shop settings
    public bool autogenerateShopPrices; //autogenerate prices 
    public bool useCustomCurrency; //currency
    public int currency; //user custom currency
    public int videoRewardAmount = 2000; //video reward amount
    public int freeRewardAmount = 500; //free reward amount

    /// <summary>
    /// Base video reward before the per-unlocked-item bonus; shop prices and the bonus are both
    /// computed from it.
    /// </summary>
    private int startVideoRewardAmount;

    private List<LockItem> shopItems = new List<LockItem>(); //shop items mass

    public bool dontUseMultipliers = false; //multipliers are they using?
    public UILabel multiplierLabel; //multiplier label
    public UILabel currencyLabel; //currency label
    public UILabel currentLockItemPriceLabel; //price label on shop
    public UILabel buyPriceLabel; //confirmation buy panel label

    [Header("Simple Lock UI")]
    //simplelock dialog
    public GameObject simpleLockUI; //locker above the item
    public GameObject simpleLockDialogUI; //dialog with choice

    [Header("Shop Lock UI")]
    //shoplock dialog
    public GameObject shopLockUI; //locker above the item
    public GameObject shopLockDialogUI; //dialog with choice

    [Header("Reward Settings")]
    //reward dialog
    public GameObject rewardDialogUI; //reward dialog UI
    public UILabel rewardAmountLabel; //reward amount label

    private TimeBasedItem currentTimeBasedItem; //current time based item
    private TypeOfReward currentRewardType; //reward type

    private int startCurrency;

    [Header("Audio Settings")]
    public AudioClip successSound;
    public AudioClip denySound;
    private AudioSource aSource; //new audio source component



    /// <summary>
    /// Push an Analytic (Analytics)
    /// How to create an ANALITYCS:
    /// see 'CreateAnalitycsEvent()' method in LockItem.cs
    /// </summary>
    /// <param name="analitycsEvent"></param>
    public void PushAnalitycsEvent(Pet.AnalitycsEvent analitycsEvent)
    {
        if (Pet.Analytics.Instance)
        {
            Pet.Analytics.Instance.AddLog(analitycsEvent); //sending analitycs
        }
    }

    public void FreeReward()
    {
        AddCurrency(freeRewardAmount);
    }

    public void VideoReward()
    {
        AddCurrency(videoRewardAmount);
    }

    private void OnDisable()
    {
        //remove all listeners

        AdMob.OnRewardedVideoShown -= PlaySuccess;
        AdMob.OnRewardedVideoShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown -= CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown -= PlayDeny;
        AdMob.OnRewardedVideoNotShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown -= CloseShopLockDialog;
    }

    private void Awake()
    {
        // Set first, because InitLockItems below calls InitLockItem on each item, which reads
        // Instance.
        Instance = this;

        //add listeners

        AdMob.OnRewardedVideoShown += PlaySuccess;
        AdMob.OnRewardedVideoShown += CloseRewardDialog;
        AdMob.OnRewardedVideoShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown += CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown += PlayDeny;
        AdMob.OnRewardedVideoNotShown += CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown += CloseShopLockDialog;
        //

        startVideoRewardAmount = videoRewardAmount; //Creating a copy of start videoRewardAmount so we can increase it by unlocking lock items called VideoRewardIncreaseUI
        // Overrides the inspector value with a quarter of the video reward using integer division,
        // so 2000 gives 500 and 2001 also gives 500.
        freeRewardAmount = videoRewardAmount / 4; //Free reward is 1/4 of video reward or you can customize it
        UpdateRewardLabel(); //Update video reward label

        CheckForVideoAds();

        InitAudioSource();
        // InitListItems must run first, since InitLockItems reads the multipliers it assigns when
        // pricing shop items.
        InitListItems();
        InitLockItems();

        // Captured before the saved balance is loaded, so it holds the inspector value.
        startCurrency = currency; //we are creating start currency so we can reset our valut

        currency = PlayerPrefs.GetInt("shopcurrency", 0); //get shop currency
        if (debug)
        {
            if (currency == 0)
            {
                // AddCurrency saves, so after this the key exists and the start-currency branch
                // below is skipped.
                AddCurrency(100000); //Adding this amount of bonus for user debug
            }
        }
        if (useCustomCurrency)
        {
            //if we dont have currency key at all we are setting RESET option from the very start for our API
            if (!PlayerPrefs.HasKey("shopcurrency"))
            {
                // Runs only when nothing was ever saved. The balance is 0 here, so it ends equal
                // to startCurrency.
                AddCurrency(startCurrency); //AddCurrency is a current class method - its resetting a monety valut to x monety
            }
        }
        UpdateCurrencyUI();

        //if 'dontUseMultipliers' is true
        if (dontUseMultipliers)
        {
            if (multiplierLabel)
            {
                multiplierLabel.transform.parent.gameObject.SetActive(false); //disable multipliers if we are not using this option
            }
        }
    }

    private void Start()
    {
        // Raised in Start, after every Awake, so listeners see Instance and the loaded balance.
        if (OnRewardedVideoControllerLoad != null)
        {
            OnRewardedVideoControllerLoad(); //controller is loaded
        }
    }


    private void CheckForVideoAds()
    {
        if (AdMob.Instance != null) //if we have an admob adder
        {
            if(!AdMob.Instance.useRewardBasedVideo)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void InitListItems() //prices list
    {
        // The multiplier index restarts at 0 for each list. With the default array, a list of
        // three gets 1, 1.25 and 1.25.
        for (int i = 0; i < lockItems.Count; i++) //we are creating a mass with available objects
        {
            int multiplierIndex = 0;
            foreach (var listItem in lockItems[i].listItems)
            {
                listItem.useMultiplier = !dontUseMultipliers;
                if (multiplierIndex < itemsRewardMultiplier.Length)
                {
                    listItem.multiplier = itemsRewardMultiplier[multiplierIndex];
                    multiplierIndex++;
                } else
                {
                    // Items past the array end keep their serialized multiplier.
                    Debug.LogError("LockItems array length more than ItemsRewardMultiplier array length!! LockItems array #" + i);
                }
            }
        }            
    }

    private void InitLockItems() //items
    {
        if (!noLockItems) //if we are using lock items
        {
            if (lockItems.Count == 0) //if lock items mass is empty
            {
                Debug.LogError("Lock items array is empty!"); //Error if lockItems Mass is empty
            }
            else
            {
                for (int i = 0; i < lockItems.Count; i++) //we are creating a mass with available objects
                {
                    // Counters start at 2 for lists shorter than the multiplier array, otherwise
                    // at 1. lockIndex counts only shop items, while itemIndex counts every item.
                    int lockIndex = 1;
                    int itemIndex = 1;
                    if (lockItems[i].listItems.Count < itemsRewardMultiplier.Length)
                    {
                        lockIndex++; itemIndex++;
                    }
                    foreach (var listItem in lockItems[i].listItems) //we are creating a lot with a parent
                    {
                        var item = listItem.lockItem; //item = current item

                        // Saved unlock flags are keyed by this index, so reordering lists or items
                        // changes which flag each item reads. List 1 with seven items gets 11 to
                        // 17, and a list of more than ten items runs into the next list's range.
                        item.itemIndex = (i * 10) + itemIndex; //item index so we can track it globally
                        // Called before prices are generated, so the analytics event built here
                        // carries the inspector price.
                        item.InitLockItem(); //init instance

                        if (item.typeLock == TypeOfLock.Shop) //if its a shop item
                        {
                            if (autogenerateShopPrices) //if we have an automatically gereneted price.
                            {
                                float multiplier = 1f;
                                if (listItem.useMultiplier)
                                {
                                    multiplier = listItem.multiplier;
                                }
                                // Uses the base reward, not the increased one. With a base of 2000
                                // and a free reward of 500, lockIndex 1 with multiplier 1 gives 0
                                // + 1000 = 1000. lockIndex 2 with multiplier 1.25 gives 500 + 2500
                                // = 3000.
                                listItem.price = item.price = (freeRewardAmount * (lockIndex - 1)) + (int)((startVideoRewardAmount / 2) * (lockIndex * multiplier)); //Calculating automatic shop prices 
                            }                            
                            // Only shop items are collected; the video reward bonus is counted
                            // from this list.
                            shopItems.Add(item);
                            lockIndex++;
                        }
                        itemIndex++;
                    }
                }
            }
            // Skipped when noLockItems is set, which leaves the video reward at its base value.
            CheckForVideoRewardIncrease();
        }
    }

    private void InitAudioSource()
    {
        aSource = gameObject.AddComponent<AudioSource>(); //audio source
        aSource.spatialBlend = 0f; //not a 3d
    }

    //receive lock item from lock item objects
    public void SetLockItem(LockItem item)
    {
        // If the held item uses the global lock, this call only clears it and the new item is not
        // stored; a second call stores it.
        if (currentLockItem != null && currentLockItem.useGlobalLock)
        {
            ClearLockItem(); //resetting this item
        }
        else
        {
            currentLockItem = item; //current lock item = instance item
            switch (currentLockItem.typeLock)
            {
                case TypeOfLock.SimpleLock:
                    // Unlock removes itself after running, so each hook covers one video.
                    AdMob.OnRewardedVideoShown += currentLockItem.Unlock; //unlockable current item
                    break;
                case TypeOfLock.Shop: //pricee label
                    currentLockItemPriceLabel.text = currentLockItem.price.ToString();
                    buyPriceLabel.text = "-" + currentLockItem.price.ToString();
                    break;
            }

            //if we are using multipliers
            //if item index is not = 1 (a lot with countdown)
            //if our multiplies are using in the code
            //if we have a multiplier label
            if (!dontUseMultipliers && item.itemIndex != 1 && multiplierLabel && (item.itemIndex - 1 > 0) && item.itemIndex - 1 < itemsRewardMultiplier.Length)
            {
                // Only indexes 2 up to the array length show the panel, and index 2 shows entry 1
                // (1.25 with the default array). With the default seven entries, items of later
                // lists (index 11 and up) leave the panel unchanged.
                multiplierLabel.text = itemsRewardMultiplier[item.itemIndex - 1].ToString(); //0 index - timer 1 = 1-1 По таймеру
                multiplierLabel.transform.parent.gameObject.SetActive(true);
            }
        }
    }

    //clear current item (reset)
    public void ClearLockItem()
    {
        // Does nothing when no item is held.
        if (currentLockItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentLockItem.Unlock; //remove lock item script
            currentLockItem = null;
        }
    }

#region Timebased items

    //receive item
    public void SetTimeBasedItem(TimeBasedItem item)
    {
        currentTimeBasedItem = item;
        // Earlier subscriptions are not removed here; only ClearTimeBasedItem removes one.
        AdMob.OnRewardedVideoShown += currentTimeBasedItem.OnVideoShown; //if video is showen - invoke OnVideoShown event in TimeBasedItem
    }

    //clear (reset)
    private void ClearTimeBasedItem()
    {
        if (currentTimeBasedItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown; //remove OnVideoShown event in TimeBasedItem
            currentTimeBasedItem = null;
        }
    }
#endregion

    //show the video
    public void ShowVideoBanner()
    {
        if (AdMob.Instance) //show using AdMob.cs
        {
            AdMob.Instance.ShowVideoBanner();
        }
        else
        {
            Debug.Log("Video Show"); //otherwise - just log
        }
    }

    //looping thru shopItems mass and unlocking
    private void CheckForVideoRewardIncrease()
    {
        int bonus = 0;
        int divFactor = 100;
        // The bonus per unlocked shop item is a quarter of the base, rounded down to a multiple of
        // divFactor. A base of 2000 gives 500 each, so three items give 3500. A base of 50 uses
        // divFactor 10, so 12 rounds to 10. Below 40 the bonus is 0.
        if (startVideoRewardAmount < divFactor) //20
        {
            divFactor /= 10; //10
        }
        foreach (var item in shopItems)
        {
            if (item.available)
            {
                bonus += (startVideoRewardAmount / 4) / divFactor * divFactor;
            }
        }
        videoRewardAmount = startVideoRewardAmount + bonus;
        UpdateRewardLabel();
    }

    //update video reward amount test
    private void UpdateRewardLabel(int value = -1)
    {
        // -1 means "show videoRewardAmount", so -1 itself can't be displayed.
        if (value == -1)
        {
            rewardAmountLabel.text = "+" + videoRewardAmount;
        }
        else
        {
            rewardAmountLabel.text = "+" + value;
        }
    }

    #region Custom Lock

    /// <summary>
    /// One overlay per lock type is shared by all global-lock items of that type.
    /// </summary>
    public void UpdateLockUI(TypeOfLock typeLock, bool isUnlocked)
    {
        switch (typeLock)
        {
            case TypeOfLock.SimpleLock:
                simpleLockUI.SetActive(!isUnlocked); //sets a Lock
                break;
            case TypeOfLock.Shop:
                shopLockUI.SetActive(!isUnlocked); //sets a Lock
                break;
            default:
                break;
        }
    }

    public void CloseLockUI(TypeOfLock typeLock)
    {
        switch (typeLock)
        {
            case TypeOfLock.SimpleLock:
                simpleLockUI.SetActive(false); //sets a Lock
                break;
            case TypeOfLock.Shop:
                shopLockUI.SetActive(false); //sets a Lock
                break;
            default:
                break;
        }
        if (multiplierLabel)
        {
            // Also hides the multiplier panel that SetLockItem may have shown.
            multiplierLabel.transform.parent.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Simple lock dialog

    public void ShowSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(true);
    }

    public void CloseSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(false);
        // Runs after every video, shown or not. Only a local-lock item is released here; a
        // global-lock item stays held.
        if (currentLockItem != null && !currentLockItem.useGlobalLock)
        {
            ClearLockItem();
        }
    }

    public void SimpleLockDialogYes()
    {
        // Pushed before the video plays, so it counts requests, not completed views.
        PushAnalitycsEvent(currentLockItem.analitycsEvent);
        // Clearing the time-based item keeps its OnVideoShown from also firing for this unlock
        // video.
        ClearTimeBasedItem();
        ShowVideoBanner();
    }

    #endregion

    #region Shop lock dialog

    public void ShowShopLockDialog()
    {
        shopLockDialogUI.SetActive(true);
    }

    public void CloseShopLockDialog()
    {
        shopLockDialogUI.SetActive(false);
    }

    //покупка
    public void ShopLockDialogYes()
    {
        // Buy checks the balance again. When this check fails, only the deny sound plays and
        // nothing else changes.
        if (CanBuy(currentLockItem.price))
        {
            CloseShopLockDialog();
            currentLockItem.Buy();
            PushAnalitycsEvent(currentLockItem.analitycsEvent);
            UpdateCurrencyUI();
            // One more shop item is now available, so the video reward bonus is recomputed.
            CheckForVideoRewardIncrease();
            PlaySound(successSound);
        }
        else
        {
            PlaySound(denySound);
        }
    }

    #endregion

    #region Reward dialog

    //Show reward panel
    public void ShowRewardDialog(TypeOfReward rewardType)
    {
        // Kept for RewardDialogYes. For other types the label keeps its previous text.
        currentRewardType = rewardType;
        switch (rewardType)
        {
            case TypeOfReward.Free:
                UpdateRewardLabel(freeRewardAmount); //free bonus label
                break;
            case TypeOfReward.Video:
                UpdateRewardLabel(videoRewardAmount); //video bonus label
                break;
            default:
                break;
        }
        
        rewardDialogUI.SetActive(true);
    }

    //Close reward panel
    public void CloseRewardDialog()
    {
        // Runs on both video events. The invocation list is fixed when an event is raised, so
        // dropping OnVideoShown here does not cancel it for the current video.
        ClearTimeBasedItem();
        rewardDialogUI.SetActive(false);
    }

    //User opted for getting free / video reward
    public void RewardDialogYes()
    {
        // Cleared so a simple-lock item's Unlock does not fire on this reward video. It is
        // restored only on the free path.
        LockItem savedItem = currentLockItem;
        ClearLockItem();

        if (currentRewardType == TypeOfReward.Video)
        {            
            PushAnalitycsEvent(currentTimeBasedItem.analitycsEvent); //send analytics                    
            ShowVideoBanner(); //show admob video (AdMob.cs
        }
        else if (currentRewardType == TypeOfReward.Free)
        {
            // On the free path analytics are sent only if the item asks for them; the video path
            // always sends.
            if (currentTimeBasedItem.useAnalitycs)
            {
                PushAnalitycsEvent(currentTimeBasedItem.analitycsEvent); //send analytics
            }
            // The free path plays no video, so the reward handler is called directly. It must run
            // before CloseRewardDialog, which clears currentTimeBasedItem.
            currentTimeBasedItem.OnVideoShown();
            CloseRewardDialog();
            PlaySuccess();

            //current lock item is avaliable in code canceling this command
            currentLockItem = savedItem;
        }
    }

    #endregion

    #region Sounds

    public void PlaySound(AudioClip clip)
    {
       aSource.PlayOneShot(clip);
    }

    private void PlayDeny()
    {
        aSource.PlayOneShot(denySound);
    }

    private void PlaySuccess()
    {
        aSource.PlayOneShot(successSound);
    }

    #endregion

    #region Utils

    static string result = string.Empty;
    static int secs, mins, hours;
    static float secondsFraction;
    /// <summary>
    /// Above 3600 seconds the result shows hours and minutes, otherwise minutes and seconds, and
    /// fractions are dropped. 3725 gives "1h:02m", 125.5 gives "2m:05s", and exactly 3600 gives
    /// "60m:00s".
    /// </summary>
    public static string SecondsToTime(float seconds) //convert seconds to time (29:59)
    {
        secondsFraction = seconds - (int)seconds;   // 0.5667 def
        if (seconds > 3600f)
        {
            hours = ((int)seconds) / 3600;
            mins = ((int)seconds) / 60 - hours * 60;
            result = string.Format("{0:0}h:{1:00}m", hours, mins);
        }
        else
        {
            secs = ((int)seconds) % 60;
            mins = ((int)seconds) / 60;
            result = string.Format("{0:0}m:{1:00}s", mins, secs);
        }
        return result;
    }
    #endregion

    #region Currency

    /// <summary>
    /// value may be negative, as Buy passes -price. There is no floor, so callers check CanBuy
    /// first. The multiplier applies only with multipliers on and itemIndex within the array.
    /// </summary>
    public int AddCurrency(int value, int itemIndex = -1) //item index is multiplier
    {
        //if we are using multipliers and item index is not -1
        float multiplier = 1;
        if (!dontUseMultipliers && itemIndex != -1 && itemIndex < itemsRewardMultiplier.Length)
        {            
            multiplier = itemsRewardMultiplier[itemIndex]; //multiplying
        }
        // The cast truncates, so 3 with 1.25 adds 3.
        currency += (int)(value * multiplier);
        SaveCurrency();
        UpdateCurrencyUI();
        if (itemIndex != -1)
        {
            // Returns the amount actually added when an index is given: 100 at index 3 gives 200.
            return (int)(value * multiplier);
        }
        return value;
    }

    //multiplier by the index
    public int GetItemRewardMultiplierByIndex(int itemIndex)
    {
       // The cast truncates, so 1.25 returns 1.
       return (int)itemsRewardMultiplier[itemIndex];
    }

    //can buy
    public bool CanBuy(int price)
    {
        // An equal balance is enough.
        if (currency >= price)
        {
            return true;
        }
        return false;
    }
        
    //update currency test
    public void UpdateCurrencyUI()
    {
        currencyLabel.text = currency.ToString();
    }

    //save our currency to the PlayerPrefs (shopcurrency)
    public void SaveCurrency()
    {
        PlayerPrefs.SetInt("shopcurrency", currency);
    }
#endregion
}
