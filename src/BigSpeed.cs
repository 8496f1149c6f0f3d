/*
 * Runs a timed speed power-up whose remaining seconds are kept under "BigSpeed". Start restores
 * the time, and ActivateMe refills it to 900 seconds and shows a visual effect object. Update
 * takes the time down each frame, and once per second it saves the time, refreshes the fill bar no
 * more than every 10 seconds, and passes GameController a speed factor of 1.5 while active or 1
 * otherwise.
 */
using UnityEngine;

public class BigSpeed : MonoBehaviour
{
    public bool isActive = false;

    public UIButton[] myBtns;
    public UI2DSprite[] myFades;
    public Upgrade myUpgrade;

    public GameObject myEffect;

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
        abilityTime = PlayerPrefs.GetFloat("BigSpeed", 0);

        // A saved value of zero or below means the power-up had already expired, so the effect
        // object is hidden and isActive stays false.
        if(abilityTime > 0)
        {
            myEffect.SetActive(true);
            isActive = true;
            if(myUpgrade.btnBuy.gameObject.activeSelf) myUpgrade.btnBuy.gameObject.SetActive(false);
        }
        else myEffect.SetActive(false);
    }

    private void Save() {
        PlayerPrefs.SetFloat("BigSpeed", abilityTime);
    }

    public void ActivateMe()
    {
        myEffect.SetActive(true);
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

            // On expiry the effect is hidden and the buy button comes back. The 1.5 factor stops
            // on this same tick because isActive is cleared first.
            if(abilityTime <= 0)
            {
                if(myEffect.activeInHierarchy) myEffect.SetActive(false);

                isActive = false;
                if(!myUpgrade.btnBuy.gameObject.activeSelf) myUpgrade.btnBuy.gameObject.SetActive(true);
            }

            if(isActive) gameController.ApplySpeed2(1.5f);
            else gameController.ApplySpeed2(1f);

            updateTimer = 1;
        }
    }
}
