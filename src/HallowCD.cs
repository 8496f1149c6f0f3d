/*
 * Shows a 24-hour cooldown for a seasonal item. The cooldown is keyed by prefName, so one class
 * can serve several keys. SetCD stores the current GameController.globalTime as the start of the
 * cooldown. Update turns that into remaining seconds each frame, toggles the fader and the
 * countdown label, and refreshes the label text once a second.
 */
using UnityEngine;

public class HallowCD : MonoBehaviour
{
    public GameObject fader;
    public UILabel cdText;
    public string prefName = "HallowCD";

    public float freeCD = 3600f;
    public float cd;
    private float pastTime;

    private GameController gameController;
    private UIController uiController;

    private float textTimer;
    private float globalTime;

    void Awake()
    {
        freeCD = 24 * 3600;
    }

    void Start()
    {
        gameController = GameController.Instance;
        uiController = UIController.Instance;
        pastTime = PlayerPrefs.GetFloat(prefName, freeCD);
    }

    public void SetCD()
    {
        PlayerPrefs.SetFloat(prefName, GameController.Instance.globalTime);
        pastTime = PlayerPrefs.GetFloat(prefName, freeCD);
        pastTime = GameController.Instance.globalTime;
    }

    // Update is called once per frame
    void Update()
    {
        textTimer -= Time.deltaTime;
        globalTime = gameController.globalTime;
        if(pastTime > globalTime) pastTime = freeCD;
        cd = freeCD - (globalTime - pastTime);

        if(cd <= 0)
        {
            // Once the cooldown is over, the fader stays visible only when the key matches its
            // GameController flag: "HallowCD" with isHallow, or "XmasCD" with isXmas. && binds
            // tighter than ||, so each pair is tested on its own.
            if(prefName == "HallowCD" && gameController.isHallow || prefName == "XmasCD" && gameController.isXmas)
            {
                if(!fader.gameObject.activeSelf) fader.gameObject.SetActive(true);
            }
            else if(fader.gameObject.activeSelf) fader.gameObject.SetActive(false);

            if(cdText.gameObject.activeSelf) cdText.gameObject.SetActive(false);
        }
        else
        {
            if(!fader.gameObject.activeSelf) fader.gameObject.SetActive(true);
            if(!cdText.gameObject.activeSelf) cdText.gameObject.SetActive(true);
        }

        if(cdText.gameObject.activeInHierarchy && textTimer <= 0)
        {
            cdText.text = uiController.TimeParser(cd);
            textTimer = 1;
        }
    }

}
