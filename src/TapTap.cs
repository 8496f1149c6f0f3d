/*
 * Turns taps into coins and runs a timed auto-tap power-up. OnPress pays for each press, spawns a
 * coin at the touch point when GameController's tap cooldown allows, and counts held fingers.
 * While the power-up or the FiftyTaps premium is active, holding any finger switches on auto mode,
 * and Update then calls TapMoney at a fixed interval, sometimes spawning a bonus coin through
 * OnClick1. ActivateMe, the cooldown, saving and button logic follow the same pattern as the other
 * timed power-ups.
 */
using UnityEngine;

public class TapTap : MonoBehaviour
{
	public GameObject parent;
	public bool isActive;
	private bool isAuto = false;
	private CoinTweener ctw;
	/// <summary>
	/// Countdowns to the next auto tap: one for the power-up's own interval, deltaTime, and one for
	/// the premium's, deltaPrem.
	/// </summary>
	private float timer;
	private float timerPrem;

	public GameObject prefab;
	public GameObject tapPrefab;

	public Upgrade myUpgrade;

	public UIButton[] myBtns;
	public UI2DSprite[] myFades;
	public UILabel[] myCDs;

	public FiftyTaps myPremium;

	private GameObject myCoin;

	private GameController gameController;
	private UIWidget parentWidget;
	private int width;
	private int height;
	private float tapX;
	private float tapY;

	private GameObject myFinger;

	/// <summary>
	/// Number of touches currently held; a press adds one and a release removes one.
	/// </summary>
	public int fingers;

	public float pastTime = 0;
	private float textTimer = 0;
	private float fadeTimer = 0;
	private float abilityCD = 1800;
	private float abilityTime = 30;
	public float cooldown = 1800;
	private float deltaTime = 0.1f;
	private float deltaPrem = 0.1f;

	private bool canShow = false;
	private float globalTime;

	private float updateTimer;

	private string abLeft = "TapTapLeft";
	private string abCD = "TapTapCD";

	private float saveTimer;


	void Start()
	{
		gameController = GameController.Instance;

		abilityTime = PlayerPrefs.GetFloat(abLeft, 0);
		pastTime = PlayerPrefs.GetFloat(abCD, abilityCD);
		timer = deltaTime;
		timerPrem = deltaPrem;
		deltaPrem = 0.1f;
		isAuto = false;

		ctw = parent.GetComponent<CoinTweener>();

		parentWidget = transform.parent.GetComponent<UIWidget>();
	}

	private void AfterClick()
	{
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
		Vector3 viewportPos = Camera.main.ScreenToViewportPoint(mousePos);

		width = parentWidget.width;
		height = parentWidget.height;

		// Turns the viewport position into widget-local coordinates centred on the widget, e.g.
		// viewportPos.x 0.75 on a 1000-wide widget gives x 250.
		tapX = (viewportPos.x * width) - width / 2f;
		tapY = (viewportPos.y * height) - height / 2f;

		// Coins spawn only within the widget's width, no higher than its top edge, and with tapY
		// at least 75 + floor y * height / 2.
		if (tapX <= width / 2f && tapX >= -1 * width / 2f && tapY <= height / 2f)
		{
			if (tapY >= (75 + ctw.floor.transform.position.y * height / 2))
			{

				// Coins are parented to parent, so their local position is the widget-centred tap
				// point.
				myCoin = Instantiate(prefab, parent.transform);
				myCoin.transform.localPosition = new Vector3(tapX, tapY, 0);

				if (isFinger)
				{
					myFinger = Instantiate(tapPrefab, parent.transform);
					myFinger.transform.localPosition = new Vector3(tapX, tapY, 0);
				}
			}
		}

	}

	private void OnClick()
	{

	}

    private bool isFinger = true;

	/// <summary>
	/// Spawns a coin at the pointer without the finger effect and sets its value; isFinger is
	/// restored afterwards for manual taps.
	/// </summary>
	private void OnClick1(float coinValue = 1f)
	{
        isFinger = false;
		// Cleared first so the check below sees only a coin created by this call.
		myCoin = null;
		AfterClick();
        isFinger = true;
		// No coin when AfterClick rejected this position.
		if (myCoin) myCoin.GetComponent<CoinJump>().x = coinValue;
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			gameController.TapMoneyPlayer();
			// Manual coin spawns are limited by the shared tapCd, which is set to 0.07 after each
			// spawn.
			if (GameController.Instance.tapCd <= 0)
			{
				AfterClick();
				GameController.Instance.tapCd = 0.07f;
			}
		}

		if (isPressed)
		{
			fingers++;
		}
		else
		{
			fingers--;
		}

		if (isActive)
		{
			isAuto = (fingers > 0);
			if (!isPressed)
			{
				// Releasing restarts both countdowns, so the next auto tap waits a full interval.
				timer = deltaTime;
				timerPrem = deltaPrem;

			}
		}
		else if (myPremium.isActive)
		{
			isAuto = (fingers > 0);
			if (!isPressed)
			{
				timer = deltaTime;
				timerPrem = deltaPrem;

			}
		}
	}

	public void ActivateMe()
	{
		///bonus abilities
		fadeTimer = 0;
		SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Bonus"]);

		abilityTime = 30;
		Save();

		// The saved time comes from GameController directly, while pastTime takes the global time
		// cached by the last Update.
		PlayerPrefs.SetFloat(abCD, GameController.Instance.globalTime);
		pastTime = PlayerPrefs.GetFloat(abCD, abilityCD);
		pastTime = globalTime;
		AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);

		// Higher upgrade levels shorten the auto-tap interval: level 10 gives 1 / (5 + 2), about
		// 0.14 seconds.
		deltaTime = 1f / (5f + myUpgrade.level / 5);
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
		if (saveTimer <= 0 && abilityTime >= -5)
		{
			Save();
			saveTimer = 3;
		}


		globalTime = gameController.globalTime;

		if (pastTime > globalTime)
		{
			pastTime = abilityCD;
		}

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
                // Auto mode ends with the effect, even while fingers are held.
                isAuto = false;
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

			if (isAuto)
			{
				timer -= Time.deltaTime;
				if (timer <= 0)
				{
					// Random.Range with ints returns 0 to 9, so about one auto tap in ten also
					// spawns a coin worth 10.
					if (Random.Range(0, 10) == 0)
					{
						OnClick1(10f);
					}
					gameController.TapMoney();
					timer = deltaTime;
				}
			}
		}
		else
		{
			// While the premium is active, the power-up's own time is not counted down and the
			// premium interval deltaPrem, set to 0.1, is used.
			if (isAuto)
			{
				timerPrem -= Time.deltaTime;
				if (timerPrem <= 0)
				{
					if (Random.Range(0, 10) == 0)
					{
						OnClick1(10f);
					}
					gameController.TapMoney();
					timerPrem = deltaPrem;
				}
			}
		}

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
