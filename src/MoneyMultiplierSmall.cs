/*
 * Manages a 30-second money multiplier that can start once per 30-minute cooldown and is held back
 * while the linked GoldRain is active. The remaining active seconds are kept under "MoneyMultLeft"
 * and the cooldown's start under "MoneyMultCD". ActivateMe starts a run and restarts the cooldown.
 * Every frame, Update saves the remaining time every 3 seconds, works out the cooldown, drives the
 * fill bars, labels and button, and sets GameController's small-money multiplier.
 */
using UnityEngine;

public class MoneyMultiplierSmall : MonoBehaviour
{
    bool isActive = false;
    public Upgrade myUpgrade;
    public UIButton[] myBtns;
    public UI2DSprite[] myFades;

    public UILabel[] myCDs;

    public GoldRain myPremium;

    private float abilityCD = 30*60;
    private float abilityTime = 30;

    GameController gameController;

    public float cooldown = 30*60;

    public float pastTime;
    private float textTimer;
    private float fadeTimer;

    private bool canShow;

    private float globalTime;

    private string abLeft = "MoneyMultLeft";
    private string abCD = "MoneyMultCD";

    private float updateTimer;
    private float saveTimer;

    void Start()
    {
        gameController = GameController.Instance;

        abilityTime = PlayerPrefs.GetFloat(abLeft, 0);
        pastTime = PlayerPrefs.GetFloat(abCD, abilityCD);
    }

    public void ActivateMe()
    {
        fadeTimer = 0;
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Bonus"]);
        abilityTime = 30;
        Save();

        PlayerPrefs.SetFloat(abCD, GameController.Instance.globalTime);
        pastTime = PlayerPrefs.GetFloat(abCD, abilityCD);
        pastTime = globalTime;

        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }

    void Save() {
        PlayerPrefs.SetFloat(abLeft, abilityTime);
    }

    void Update()
    {
        updateTimer -= Time.deltaTime;
        textTimer -= Time.deltaTime;
        fadeTimer -= Time.deltaTime;
        saveTimer -= Time.deltaTime;

        // Saving stops once abilityTime drops below −5, so the stored value settles a few seconds
        // past zero instead of being rewritten forever.
        if(saveTimer <= 0 && abilityTime >= -5)
        {
            Save();
            saveTimer = 3;
        }

        globalTime = gameController.globalTime;
        if(pastTime > globalTime) pastTime = abilityCD;
        cooldown = abilityCD - (globalTime - pastTime);

        if(fadeTimer <= 0)
        {
            for(int i = 0; i < myFades.Length; i++)
            {
                // The fill is the share of the cooldown that is left, so 900 of 1800 seconds gives
                // 0.5.
                myFades[i].fillAmount = cooldown / abilityCD;
            }
            fadeTimer = 1;
        }

        if(!myPremium.isActive)
        {
            // The run clock moves only while GoldRain is inactive, so a gold rain pauses the
            // multiplier's remaining time.
            abilityTime -= Time.deltaTime;
            if(abilityTime <= 0)
            {
                isActive = false;
                for(int i = 0; i < myCDs.Length; i++)
                {
                    if(myCDs[i].gameObject.activeInHierarchy) myCDs[i].gameObject.SetActive(false);
                }
            }
            else
            {
                isActive = true;
                for(int i = 0; i < myCDs.Length; i++)
                {
                    if(!myCDs[i].gameObject.activeInHierarchy) myCDs[i].gameObject.SetActive(true);
                    if(textTimer <= 0)
                    {
                        if(myCDs[i].gameObject.activeInHierarchy && abilityTime >= 0)
                            myCDs[i].text = abilityTime.ToString("0");
                    }
                }
                if(textTimer <= 0) textTimer = 1;
            }

            if(cooldown <= 0)
            {
                if(myFades[0].gameObject.activeSelf) myFades[0].gameObject.SetActive(false);
            }
            else if(!myFades[0].gameObject.activeSelf) myFades[0].gameObject.SetActive(true);

            // An active run gives 3 plus 0.01 per upgrade level, so level 20 gives 3.2. Otherwise
            // the base of 2 applies, and the same base is used whenever GoldRain is active.
            if(isActive) gameController.ApplySmallMoney(3f + 0.01f * myUpgrade.level);
            else gameController.ApplySmallMoney(2f);
        }
        else gameController.ApplySmallMoney(2f);

        // The button shows only when the upgrade has a level, a run is in progress or the cooldown
        // is over, and GoldRain is not active.
        canShow = myUpgrade.level > 0 && (abilityTime >= 0 || cooldown <= 0) && !myPremium.isActive;
        if(canShow)
        {
            if(!myBtns[0].gameObject.activeInHierarchy) myBtns[0].gameObject.SetActive(true);
        }
        else
        {
            if(myBtns[0].gameObject.activeInHierarchy) myBtns[0].gameObject.SetActive(false);
        }

        updateTimer = 1f;

    }
}
