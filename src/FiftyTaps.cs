/*
 * Tracks a 10-minute tap power-up whose remaining time is kept under "LongTaps". Start restores
 * that time and hides the upgrade's buy button while any of it remains. Activate50Taps refills the
 * time to 600 seconds. Update counts it down each frame, and once per second it saves the time,
 * redraws the fill bar at most every 10 seconds, and clears isActive and shows the buy button
 * again after the time runs out.
 */
using UnityEngine;
using System.Collections;

public class FiftyTaps : MonoBehaviour
{
    public bool isActive = false;

    public UIButton[] myBtns;
    public UI2DSprite[] myFades;

    public Upgrade myUpgrade;

    private float abilityTime = 5 * 60;
    private float maxLength;

    private float cooldown;
    private GameController gameController;

    private int tapsPerSecond;
    private WaitForSeconds tapDelay;

    private float fadeTimer;
    private float updateTimer;

    void Start()
    {
        gameController = GameController.Instance;

        maxLength = 10 * 60;
        isActive = false;
        this.abilityTime = 0;
        abilityTime = PlayerPrefs.GetFloat("LongTaps", 0);

        if(abilityTime > 0)
        {
            isActive = true;
            if(myUpgrade.btnBuy.gameObject.activeSelf) myUpgrade.btnBuy.gameObject.SetActive(false);
        }

        cooldown = 0;
        tapsPerSecond = 15;
        // At 15 taps per second the delay is 1/15, about 0.067 seconds.
        tapDelay = new WaitForSeconds(1/(float)tapsPerSecond);
    }

    private void Save() {
        PlayerPrefs.SetFloat("LongTaps", abilityTime);
    }

    private IEnumerator ManyTaps()
    {
        // ManyTaps calls TapMoney 30 × 15 = 450 times, once after each delay, so a run lasts about
        // 30 seconds.
        for(int i = 0; i < 30*tapsPerSecond; i++)
        {
            yield return tapDelay;
            gameController.TapMoney();
        }
    }

    IEnumerator Disable()
    {
        // Disable clears isActive after 30 seconds, which matches the length of a ManyTaps run.
        yield return new WaitForSeconds(30);
        isActive = false;
    }

    public void Activate50Taps()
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

            if(abilityTime <= 0)
            {
                isActive = false;
                if(!myUpgrade.btnBuy.gameObject.activeSelf) myUpgrade.btnBuy.gameObject.SetActive(true);
            }

            updateTimer = 1;
        }
    }
}
