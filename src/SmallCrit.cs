/*
 * Runs a timed critical boost. ActivateMe starts 30 seconds of effect and an 1800-unit cooldown
 * measured against GameController's global time. Update counts the effect down, saves it every
 * three seconds, fills the cooldown overlays, shows the countdown labels and passes the crit value
 * to ApplyCrit1 each frame. While the BigCrit premium version is active this one pauses: its time
 * is not counted down, it applies 0 and its button is hidden.
 */
using UnityEngine;

public class SmallCrit : MonoBehaviour
{
    private bool isActive = false;
    public Upgrade myUpgrade;

    public UIButton[] myBtns;
    public UI2DSprite[] myFades;
    public UILabel[] myCDs;

    public BigCrit myPremium;

    private GameController gameController;

    /// <summary>
    /// Global time of the last activation, saved under abCD, from which the cooldown is counted.
    /// </summary>
    public float pastTime = 0;
    private float fadeTimer = 0;
    private float textTimer = 0;
    private float abilityCD = 1800;
    private float abilityTime = 30;
    public float cooldown = 1800;

    private bool canShow = false;
    private float globalTime;

    private float updateTimer;

    private float saveTimer;

    private string abLeft = "SmallCritLeft";
    private string abCD = "SmallCritCD";


    void Start()
    {
        gameController = GameController.Instance;

        // Without a saved value the effect starts at 0, so it is inactive on first launch.
        abilityTime = PlayerPrefs.GetFloat(abLeft, 0);
        pastTime = PlayerPrefs.GetFloat(abCD, abilityCD);
    }

    public void ActivateMe()
    {
        ///bonus abilities
        fadeTimer = 0;
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Bonus"]);

        abilityTime = 30;
        Save();

        // The saved value and pastTime both become the global time cached by the last Update.
        PlayerPrefs.SetFloat(abCD, globalTime);
        pastTime = PlayerPrefs.GetFloat(abCD, abilityCD);
        pastTime = globalTime;
        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }

    void Save()
    {
        PlayerPrefs.SetFloat(abLeft, abilityTime);
    }

    void Update()
    {
        updateTimer -= Time.deltaTime;
        textTimer -= Time.deltaTime;
        fadeTimer -= Time.deltaTime;

        saveTimer -= Time.deltaTime;
        // After expiry, saving goes on until abilityTime drops below -5, so the stored value ends
        // up non-positive and loads as inactive.
        if (saveTimer <= 0 && abilityTime >= -5)
        {
            Save();
            saveTimer = 3;
        }


        globalTime = gameController.globalTime;

        if (pastTime > globalTime)
        {
            // A stored activation later than the current clock is replaced with abilityCD.
            pastTime = abilityCD;
        }

        // For example, activation at 1000 with global time now 1600 gives 1800 - 600 = 1200 left,
        // and the overlays fill to 1200 / 1800, about 0.67.
        cooldown = abilityCD - (globalTime - pastTime);

        if (fadeTimer <= 0)
        {
            for (int i = 0; i < myFades.Length; i++)
            {
                myFades[i].fillAmount = cooldown / abilityCD;
            }
            fadeTimer = 1;
        }

        if (!myPremium.isActive)
        {
            abilityTime -= Time.deltaTime;
            if (abilityTime <= 0)
            {
                isActive = false;
                for (int i = 0; i < myCDs.Length; i++)
                {
                    if (myCDs[i].gameObject.activeInHierarchy)
                    {
                        myCDs[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                isActive = true;
                for (int i = 0; i < myCDs.Length; i++)
                {
                    if (!myCDs[i].gameObject.activeInHierarchy)
                    {
                        myCDs[i].gameObject.SetActive(true);
                    }
                    if (textTimer <= 0)
                    {
                        if (myCDs[i].gameObject.activeInHierarchy && abilityTime >= 0)
                        {
                            // The "0" format rounds, so 12.6 seconds shows as 13; textTimer
                            // refreshes the text about once a second.
                            myCDs[i].text = abilityTime.ToString("0");
                        }
                    }

                }
                if (textTimer <= 0)
                {
                    textTimer = 1;
                }
            }



            if (cooldown <= 0)
            {

                if (myFades[0].gameObject.activeSelf)
                {
                    myFades[0].gameObject.SetActive(false);
                }

            }
            else
            {
                if (!myFades[0].gameObject.activeSelf)
                {
                    myFades[0].gameObject.SetActive(true);
                }
            }

            if (isActive)
            {
                // The crit value rises with upgrade level: level 20 gives 10 + 0.1 * 20 = 12.
                gameController.ApplyCrit1(10 + 0.1f*myUpgrade.level);
            }
            else
            {


                gameController.ApplyCrit1(0);
            }
        }
        else
        {

            gameController.ApplyCrit1(0);    
        }

        // The button shows only when the upgrade level is above zero, the premium is off, and
        // either the effect is still running or the cooldown is done.
        canShow = myUpgrade.level > 0 && ((abilityTime >= 0) || cooldown <= 0) && !myPremium.isActive;

        if (canShow)
        {
            if (!myBtns[0].gameObject.activeInHierarchy)
            {
                myBtns[0].gameObject.SetActive(true);
            }
        }
        else
        {
            if (myBtns[0].gameObject.activeInHierarchy)
            {
                myBtns[0].gameObject.SetActive(false);
            }

        }


        updateTimer = 1;
    }
}
