/*
 * Runs the prize wheel. Spins are paid for with coins, a rewarded video or 3 crystals, and a free
 * coin comes when a four-hour cooldown runs out. A spin picks a weighted prize, turns the wheel
 * with a tween and locks every button. Update hands out the prize and sets up the buttons again
 * once the tween has stopped. The cooldown start is saved under "RouletteCD" and ad availability
 * under "AdsRoulette".
 */
using UnityEngine;

public class Roulette : MonoBehaviour {

    public int coins = 0;
    /// <summary>
    /// Set by a spin, then cleared by Update when the prize is given, so each spin pays out once.
    /// </summary>
    private bool isToGive = false;
    private float rotationForce;
    public UIButton theButton, adsButton, cryButton, btnClose;
    private int destination;
    [Space(5)]
    public GameObject prizePopup;
    public UILabel prizeTxt;
    public UI2DSprite prizePic;
    public System.Collections.Generic.List<RoulettePrize> roulettePrizes;

    public TweenRotation tr;
    public Animator professor, lamps;
    public float cd = 0;
    public UILabel freeRotateIn;
    /// <summary>
    /// Global time when the cooldown began.
    /// </summary>
    private float pastTime = 0;
    public GameObject myBtn;
	private GameController gc;
	private UIController ui;
	private bool canAds = true;
	public float freeCD = 3600f;
	private float textTimer = 0f;

	private void Awake(){
		// Overrides the inspector value before Start reads it as the default cooldown start.
		freeCD = 4 * 3600;
	}

	private void UpdateCD(){
		// A stored start later than the current global time is replaced by freeCD.
		if (pastTime > gc.globalTime) {
			pastTime = freeCD;
		}
		// Remaining cooldown in seconds. For example, with a start of 1000, a global time of 5000
		// and a 14400 s cooldown, 10400 s are left.
		cd = freeCD - (gc.globalTime - pastTime);
		if (cd <= 0) {
			// Once the cooldown is over there is at least one coin and ads are allowed again. This
			// repeats every frame until a spin starts a new cooldown.
			coins = Mathf.Max(coins, 1);
			canAds = true;
			if (freeRotateIn.gameObject.activeSelf)
				freeRotateIn.gameObject.SetActive (false);
		} else {
			if (!freeRotateIn.gameObject.activeSelf)
				freeRotateIn.gameObject.SetActive (true);
		}
		PlayerPrefs.SetInt ("AdsRoulette", canAds ? 1 : 0);
		// textTimer limits label refreshes to about once per second.
		if (freeRotateIn.gameObject.activeInHierarchy && textTimer <= 0f) {
			freeRotateIn.text = ui.TimeParser (cd);
			textTimer = 1f;
		}
	}

	private void Start () {
		canAds = PlayerPrefs.GetInt ("AdsRoulette", 1) == 1;
		pastTime = PlayerPrefs.GetFloat ("RouletteCD", freeCD);
        theButton.isEnabled = true;
        tr.from.z = 0;
        // The first spin begins from 0 and ends after four full turns.
        tr.to.z = 360 * 4;

        if (coins < 1) {
            theButton.isEnabled = false;
            theButton.gameObject.SetActive(false);
        }

        adsButton.gameObject.SetActive(canAds);
		gc = GameController.Instance;
		ui = UIController.Instance;
    }
	
    public void AddCoin(int val)
    {
        coins += val;
        if (coins > 0)
        {
			canAds = true;
            theButton.isEnabled = true;
            theButton.gameObject.SetActive(true);
            adsButton.isEnabled = true;
            professor.SetTrigger("Ready");
        }
    }

    /// <summary>
    /// Both ad outcomes unsubscribe both handlers, so one video result is handled once. Either way,
    /// ads stay off until the cooldown runs out.
    /// </summary>
    void AbortedAds()
    {
        canAds = false;
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    void AfterAds()
    {
        canAds = false;
        ApplyRotation();
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

	public void ApplyRotationAds () {
		if (Pet.Analytics.Instance) {
			Pet.Analytics.Instance.AddLog (new Pet.AnalitycsEvent("RouletteVideoAds"));
		}
        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;
		RewardedVideoController.Instance.ShowVideoBanner ();
    }

    public void ApplyRotationCrystals() {
		if (gc.crystals >= 3) {
			if (Pet.Analytics.Instance) {
				Pet.Analytics.Instance.AddLog (new Pet.AnalitycsEvent ("RouletteCrystals"));
			}
			gc.SpendCrystals (3);
			cryButton.isEnabled = false;
			ApplyRotation ();
		}
    }

	public void ApplyRotationStartBtn(){
		PlayerPrefs.SetFloat ("RouletteCD", gc.globalTime);
		pastTime = PlayerPrefs.GetFloat ("RouletteCD", freeCD);
		// This time becomes the start of the next four-hour cooldown. The same time is saved in
		// PlayerPrefs for later sessions.
		pastTime = gc.globalTime;
		coins--;
		ApplyRotation ();
	}

	public void ApplyRotation () {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Roulette"]);
        // Weighted pick from 0–99 by cumulative chance. With chances 50, 30 and 20, a roll of 65
        // passes 50 and stops at 80, so it picks index 1. If the chances sum to less than the
        // roll, index 0 stays.
        int rand = Random.Range(0, 100);
        int chanceSum = 0;
        destination = 0;
        for (int i = 0; i < roulettePrizes.Count; i++)
        {
            chanceSum += roulettePrizes[i].chance;
            if (rand < chanceSum)
            {
                destination = i;
                break;
            }
        }

        // The tween starts four turns before the last stopping angle and ends four turns plus the
        // prize angle, so every spin shows at least four full turns and stops on the prize.
        tr.from.z = tr.to.z - 360 * 4;
        tr.to.z = 360 * 4 + roulettePrizes[destination].angle;
        tr.ResetToBeginning();
        tr.PlayForward();
        professor.SetTrigger("Rotate");
        lamps.SetTrigger("Rotate");

        StatisticsManager.Instance.AddStat(StatisticsManager.Type.rouletteTimes, 1);
        AchieveManager.Instance.AddLevel(AchieveManager.Type.RouletteTaps, 1);
        isToGive = true;
        // All buttons stay locked until Update sees the tween has stopped.
        theButton.isEnabled = false;
        adsButton.isEnabled = false;
        cryButton.isEnabled = false;
        btnClose.isEnabled = false;
        
    }

    void GivePrize()
    {
        prizePopup.SetActive(true);
        // Whole number with no decimals. Money prizes use the money format instead.
        prizeTxt.text =  roulettePrizes[destination].num.ToString("0");
        if (roulettePrizes[destination].type == RewardManager.RewardType.money)
        {
            prizeTxt.text = ui.MoneyParser(roulettePrizes[destination].num);
        }
        prizePic.sprite2D = roulettePrizes[destination].sprite;
        RewardManager.Instance.AddCurrency(roulettePrizes[destination].type, roulettePrizes[destination].num);
    }

    void Update()
    {
		textTimer -= Time.deltaTime;
		UpdateCD ();
        if (coins > 0) {
            if (!theButton.gameObject.activeSelf)
                theButton.gameObject.SetActive (true);
            if (!myBtn.activeSelf)
                myBtn.SetActive (true);
        }
        else
        {
            if (myBtn.activeSelf)
                myBtn.SetActive(false);
        }

        // Runs only while the wheel window is shown and the tween is no longer enabled, which
        // means the spin is over. With coins left the spin button comes back. Without coins the
        // crystal button comes back, and the ad button shows only if ads are allowed.
        if (btnClose.gameObject.activeInHierarchy && !tr.enabled) {
            if (coins > 0) {
                if (professor.gameObject.activeInHierarchy)
                    professor.SetTrigger ("Ready");
                if (!theButton.isEnabled)
                    theButton.isEnabled = true;
                if (!theButton.gameObject.activeSelf)
                    theButton.gameObject.SetActive (true);
            } else {
                if (professor.gameObject.activeInHierarchy)
                    professor.SetTrigger ("Idle");
                if(!cryButton.isEnabled)
                    cryButton.isEnabled = true;
                if (theButton.gameObject.activeSelf)
                    theButton.gameObject.SetActive (false);
                if (!adsButton.isEnabled)
                    adsButton.isEnabled = true;
                adsButton.gameObject.SetActive (canAds);
            }
            btnClose.isEnabled = true;

            // if should give out prizes - do it
            if (isToGive) {
                lamps.SetTrigger ("Ready");
                isToGive = false;
                GivePrize ();
            }
        }
    }
}
