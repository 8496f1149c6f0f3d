/*
 * Runs a timed critical-hit power-up whose remaining seconds are kept in PlayerPrefs under
 * "BigCrit", so it survives restarts. Start restores the remaining time and hides the upgrade's
 * buy button if any time is left. ActivateMe refills the time to the full 900 seconds. Update
 * counts the time down every frame, and once per second it saves the time, refreshes the fill bar
 * at most every 10 seconds, and tells GameController to apply 10 while active or 0 otherwise.
 */
using UnityEngine;

public class BigCrit : MonoBehaviour
{
    public bool isActive = false;

    public UIButton[] myBtns;
    public UI2DSprite[] myFades;

    public Upgrade myUpgrade;

    private float abilityTime = 5 * 60;
    private float maxLength;

    private GameController gameController;

    private float fadeTimer;
    private float updateTimer;

    void Start()
    {
        gameController = GameController.Instance;

        maxLength = 15 * 60;
        isActive = false;
        this.abilityTime = 0;
        abilityTime = PlayerPrefs.GetFloat("BigCrit", 0);

        if(abilityTime > 0)
        {
            isActive = true;
            if(myUpgrade.btnBuy.gameObject.activeSelf) myUpgrade.btnBuy.gameObject.SetActive(false);
        }
    }

    private void Save() {
        PlayerPrefs.SetFloat("BigCrit", abilityTime);
    }

    public void ActivateMe()
    {
        isActive = true;
        if(myUpgrade.btnBuy.gameObject.activeSelf) myUpgrade.btnBuy.gameObject.SetActive(false);
        abilityTime = maxLength;
        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }

    private void Update()
    {
        abilityTime -= Time.deltaTime;
        fadeTimer -= Time.deltaTime;
        updateTimer -= Time.deltaTime;

        if(updateTimer <= 0)
        {
            Save();
            if(fadeTimer <= 0)
            {
                myFades[0].fillAmount = abilityTime / maxLength;
                fadeTimer = 10;
            }

            // When time runs out the buy button reappears. abilityTime keeps falling below zero,
            // and Start treats that as inactive on the next launch.
            if(abilityTime <= 0)
            {
                isActive = false;
                if(!myUpgrade.btnBuy.gameObject.activeSelf) myUpgrade.btnBuy.gameObject.SetActive(true);
            }

            if(isActive) gameController.ApplyCrit2(10f);
            else gameController.ApplyCrit2(0f);

            updateTimer = 1;
        }
    }
}
