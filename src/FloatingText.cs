/*
 * Shows floating money labels: each tap takes the next label from a reusable ring, and every
 * second a per-second income label alternates between two slots. Awake caches the position and
 * alpha tweens of each label so they can be restarted without lookups.
 */
using System;
using UnityEngine;

public class FloatingText : MonoBehaviour {

    public UILabel[] mps;
    private TweenPosition[] mpsPoses;
    private TweenAlpha[] mpsAlphas;

	public UILabel[] taps;
    private TweenPosition[] tapPoses;
    private TweenAlpha[] tapAlphas;
    private int tapIndex;

    UIController uic;
    GameController gc;

    /// <summary>
    /// Crits use a green label and normal taps an orange-red one, both at 80% opacity.
    /// </summary>
    private Color critColor = new Color(0f / 255f, 153f / 255f, 0f / 255f, 204f / 255f);
    private Color normalColor = new Color(255f / 255f, 51f / 255f, 0f / 255f, 204f / 255f);

    private int index;

    private float timer = 1f;

    private bool isFirst = true;

    private void Awake()
    {
        mpsPoses = new TweenPosition[mps.Length];
        mpsAlphas = new TweenAlpha[mps.Length];
        for (int i = 0; i < mps.Length; i++)
        {
            mpsPoses[i] = mps[i].GetComponent<TweenPosition>();
            mpsAlphas[i] = mps[i].GetComponent<TweenAlpha>();
        }
        tapPoses = new TweenPosition[taps.Length];
        tapAlphas = new TweenAlpha[taps.Length];
        for (int i = 0; i < taps.Length; i++)
        {
            tapPoses[i] = taps[i].GetComponent<TweenPosition>();
            tapAlphas[i] = taps[i].GetComponent<TweenAlpha>();
        }
    }

    void Start ()
	{
        uic = UIController.Instance;
        gc = GameController.Instance;
    }

    /// <summary>
    /// A crit shows double the per-tap income in a larger font and on a higher depth than normal
    /// taps; during the tutorial the text is always "1".
    /// </summary>
    public void FloatingTap(bool isCrit = false)
    {
        if (isCrit)
        {
            taps[tapIndex].depth = 2;
            taps[tapIndex].fontSize = 70;
            taps[tapIndex].text = uic.MoneyParser(gc.totalMpt * 2);
            taps[tapIndex].color = critColor;
        }
        else
        {
            taps[tapIndex].depth = 0;
            taps[tapIndex].fontSize = 55;
            taps[tapIndex].text = uic.MoneyParser(gc.totalMpt);
            taps[tapIndex].color = normalColor;
        }

        if (gc.isTutorial)
        {
            taps[tapIndex].text = "1";
        }

        // from.x and to.x get the same random value, so each label only moves vertically, at a
        // horizontal jitter of up to 20 units.
        float x = UnityEngine.Random.Range(-20f, 20f);
        tapPoses[tapIndex].from.x = x;
        tapPoses[tapIndex].to.x = x;

        tapPoses[tapIndex].ResetToBeginning();
        tapPoses[tapIndex].PlayForward();
        tapAlphas[tapIndex].ResetToBeginning();
        tapAlphas[tapIndex].PlayForward();

        // Labels are reused round-robin; with three labels the order is 0, 1, 2, 0, so a label
        // restarts if taps outpace the pool.
        tapIndex++;
        if (tapIndex >= taps.Length)
        {
            tapIndex = 0;
        }
    }

    /// <summary>
    /// Writes to slot 0 or 1 by turn, so mps needs at least two labels. Nothing is shown while
    /// per-second income is zero or below.
    /// </summary>
    void FloatingMps()
    {
        index = isFirst ? 0 : 1;
        if (gc.totalMps > 0)
        {
            // The shown value is the per-second income scaled by the larger of the two speed
            // factors.
            mps[index].text = uic.MoneyParser(gc.totalMps * Mathf.Max(gc.speed1, gc.speed2));

            mpsPoses[index].ResetToBeginning();
            mpsPoses[index].PlayForward();
            mpsAlphas[index].ResetToBeginning();
            mpsAlphas[index].PlayForward();
        }
    }

    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            isFirst = !isFirst;
            FloatingMps();
            timer = 1f;
        }
    }
}
