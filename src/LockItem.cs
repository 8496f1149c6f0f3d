using UnityEngine;

/// <summary>
/// Lockable item whose state is saved under "lockitem_" + itemIndex, where 1 means available.
/// Changing itemIndex points the item at a different saved flag.
/// </summary>
public class LockItem : MonoBehaviour
{
    public TypeOfLock typeLock; //simple lock or shop
    public bool lockOnStart; //lock this object off start?
    public bool available; //is item available already
    public int itemIndex; //index for this item

    public GameObject localLockUI; //locker inside the object if 'global lock' is 'false'

    [HideInInspector]
    public bool isInitialized = false;
    public bool useGlobalLock = true; //use global lock on this item or local 
    public delegate void LockItemUnlock(); //unlock event
    public static event LockItemUnlock OnLockItemUnlock; // unlck event decalration

    public RewardedVideoController RVC; //RVC - RewardedVideoController

    //shop items settings
    public int price = 100;
    public Pet.AnalitycsEvent analitycsEvent; //analitycsEvent (Analytics)

    public virtual void Buy()
    {
        //if we can afford it
        if (RVC.CanBuy(price))
        {
            RVC.AddCurrency(-price); //minus
            Unlock(); //unlock it
        }
    }

    private void OnEnable()
    {
        InitLockItem();
        if (useGlobalLock) //if we want to use global lock and not a local one
        {
            // Re-reads the saved flag after every rewarded video, so an unlock written by another
            // handler of the same event is applied here too.
            AdMob.OnRewardedVideoShown += InitLockItem; //reInit this item if reward dialog has shown
        }
    }


    private void OnDisable()
    {
        // ClearLockItem drops whichever item RVC currently holds, not only this one.
        RVC.CloseLockUI(typeLock); //close any lock dialog if its opened
        RVC.ClearLockItem(); //clear RVC item

        if (useGlobalLock) //if we want to use global lock and not a local one
        {
            AdMob.OnRewardedVideoShown -= InitLockItem; //remove listeners
        }
    }

    public void InitLockItem() //lock item init
    {
        RVC = RewardedVideoController.Instance;
        // A missing key reads as 0, so a never-saved item counts as locked.
        available = PlayerPrefs.GetInt("lockitem_" + itemIndex, 0) == 1 ? true : false; //check if this item is available

        // Rebuilt on every init, so the Price parameter carries the price as it was at the latest
        // init.
        CreateAnalitycsEvent(); //create this item analytic

        //item is initializated when:
        //1) if item is not from shop
        //2) if item is from shop and player already bought it
        if (isInitialized)
        {
            if (useGlobalLock) //if we want to use global lock and not a local one
            {
                RVC.SetLockItem(this); //provide this lock to the RVC so it can unlock current item
            }
            // With lockOnStart set and the item already available, neither branch runs and the
            // lock UI is left as it is.
            if (lockOnStart && !available) //if lockonstart and available is false - lock the item
            {
                Lock();
            } else if(!lockOnStart) // else unlock the item
            {
                // Without lockOnStart this saves the item as available and raises OnLockItemUnlock
                // on every init.
                Unlock();
            }
        }
        else
        {
            // The first call only marks the item; lock state is applied from the second call on.
            isInitialized = true; //mark the item as initializated at the first time
        }
    }

    //create analitycs event for this item
    private void CreateAnalitycsEvent()
    {
        string eventName = Pet.AnalitycsEventType.ShopItemBuy.ToString(); //eventName = ShopItemBuy
        Firebase.Analytics.Parameter eParam1 = new Firebase.Analytics.Parameter("ShopType", typeLock.ToString()); //parameter #1 - shop name
        Firebase.Analytics.Parameter eParam2 = new Firebase.Analytics.Parameter("Index", itemIndex); //parameter #2 - item index
        Firebase.Analytics.Parameter eParam3 = new Firebase.Analytics.Parameter("Price", price); //parameter #3 - item price

        analitycsEvent = new Pet.AnalitycsEvent(eventName); //create new analytic event
        analitycsEvent.AddParameter(eParam1);
        analitycsEvent.AddParameter(eParam2);
        analitycsEvent.AddParameter(eParam3);
    }


    //locks

    private void UpdateLockUI(bool isUnlocked) //setting this bool (lock / unlock) to the local or global lock
    {
        // The lock overlay is shown only while isUnlocked is false.
        if (useGlobalLock) //if we want to use global lock and not a local one
        {
            if (RVC != null)
            {
                RVC.UpdateLockUI(typeLock, isUnlocked); //set lock UI
            }
        }
        else if (localLockUI != null) //else set to the local one
        {
            localLockUI.SetActive(!isUnlocked);
        }
        else
        {
            Debug.LogWarning("Item's local LockUI not found!");
        }
    }

    public void ShowLockDialog()
    {
        if (RVC != null)
        {
            // Set before opening the dialog so the dialog buttons act on this item.
            RVC.SetLockItem(this);
            switch (typeLock)
            {
                case TypeOfLock.SimpleLock:
                    RVC.ShowSimpleLockDialog();
                    break;
                case TypeOfLock.Shop:
                    RVC.ShowShopLockDialog();
                    break;
            }
        }
    }



    #region simple lock

    public void Unlock()
    {
        available = true;
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 1);
        UpdateLockUI(available);

        // Unsubscribes itself, so a simple-lock item hooked by SetLockItem unlocks once per
        // subscription.
        AdMob.OnRewardedVideoShown -= Unlock; //remove method listener

        if (OnLockItemUnlock != null)
        {
            OnLockItemUnlock(); //invoke unlock event
        }
    }
    #endregion


    #region shop lock

    /// <summary>
    /// Saves the locked state but raises no event.
    /// </summary>
    public void Lock()
    {
        available = false;
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 0);
        UpdateLockUI(available);
    }
    #endregion
}
