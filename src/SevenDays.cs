/*
 * Runs a seven-step daily reward track. Start restores the step count and the time of the last
 * claim from PlayerPrefs, and clears the streak when too much time has passed. Update counts
 * dayTime down from the last claim using GameController's global time and shows the current pin
 * when it runs out. OpenAvailable claims that pin, saves the claim time, hands a prize to
 * PrizeMenu and advances the index.
 */
using UnityEngine;

public class SevenDays : MonoBehaviour
{
    public GameObject[] openedPins;
    public GameObject[] activePins;
    public int activeIndex;
    public int daysPassed;
    public float dayTime;
    public float cd;

    private float pastTime;
    private GameController gameController;

    private float globalTime;

    public void OpenAvailable()
    {
        daysPassed++;

        PlayerPrefs.SetFloat("DailyLeft", globalTime);
        pastTime = PlayerPrefs.GetFloat("DailyLeft", dayTime);
        // pastTime ends as the claim time, the value just saved under DailyLeft.
        pastTime = globalTime;

        PlayerPrefs.SetInt("DaysPassed", daysPassed);
        activePins[activeIndex].SetActive(false);
        if (activeIndex == 0) {
			PrizeMenu.Instance.OpenMe (562.5f, 1, 1f);
		} else {
			// The prize grows with the step: activeIndex 3 gives 3 * 5 * 300 * 10 / 4 / 4 = 2812.5
			// and a second value of 15.
			PrizeMenu.Instance.OpenMe (activeIndex * 5 * 300f * 10f / 4f / 4, activeIndex * 5, 1f);
		}
        activeIndex++;
        if (activeIndex > 6)
        {
            activeIndex = 0;
        }
    }

    void Awake()
    {
        // Set in Awake so Start already has it as the default for DailyLeft.
        dayTime = 82800f;
    }

    void Start()
    {
        gameController = GameController.Instance;

        pastTime = PlayerPrefs.GetFloat("DailyLeft", dayTime);
        daysPassed = 0;
        daysPassed = PlayerPrefs.GetInt("DaysPassed", 0);
        // A gap above 129600 since the last claim resets DaysPassed to zero.
        if (gameController.globalTime - pastTime > 129600)
        {
            Reset();
        }

        activeIndex = daysPassed;

        if (activeIndex > 7)
        {
            activeIndex = 0;
        }

        for (int i = 0; i < daysPassed; i++)
        {
            openedPins[i].SetActive(true);
        }
    }

    private void Reset()
    {

        PlayerPrefs.SetInt("DaysPassed", 0);
        daysPassed = 0;
    }

    void Update()
    {
        globalTime = gameController.globalTime;

        if (pastTime > globalTime)
        {
            pastTime = dayTime;
        }

        // Remaining wait; zero or below means the next step can be claimed.
        cd = dayTime - (globalTime - pastTime);
        if (cd <= 0 && gameObject.activeInHierarchy)
        {
			
			if (activeIndex > 6)
			{
				activeIndex = 0;
			}
			openedPins [activeIndex].SetActive (true);
			activePins[activeIndex].SetActive(true);

			// A full week clears the opened pins and shows only the first.
			if (daysPassed >= 7)
			{
				daysPassed = 0;
				for (int i = 0; i < openedPins.Length; i++)
				{
					openedPins[i].SetActive(false);
				}
				openedPins[0].SetActive(true);
			}
        }
    }
}
