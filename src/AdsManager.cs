using UnityEngine;

/// <summary>
/// Holds the video offers that the confirmation prefabs call back, and brings the professor
/// (ClocksEvent) on screen every professorInterval seconds of game time; a click on him opens
/// the prize popup (ProfessorReward).
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public AdsChest adsChest;
    public DoubleMoney doubleMoney;
    public FiveCrystals fiveCrystals;

    [Space(5)]
    public GameObject advPopup; // prefab with ProfessorReward; each opening gets its own copy
    public GameObject professor; // ClocksEvent: slides away and hides itself
    public float professorInterval = 300f;

    private GameObject newPopup;
    private Vector3 professorStart;
    private float professorTimer;

    void Awake()
    {
        Instance = this;
        professorStart = professor.transform.localPosition;
        professorTimer = professorInterval;
    }

    /// <summary>
    /// true opens the professor's prize popup, false closes it if it is still open.
    /// </summary>
    public void OpenAdvPopup(bool isOpen)
    {
        if (newPopup)
        {
            Destroy(newPopup);
        }
        if (isOpen)
        {
            // ProfessorReward destroys its copy once the video is over.
            newPopup = Instantiate(advPopup, UIController.Instance.menuPanel);
        }
    }

    void Update()
    {
        professorTimer -= Time.deltaTime;
        if (professorTimer > 0)
        {
            return;
        }
        professorTimer = professorInterval;
        // Not during the tutorial or the comic, and not again while he is still on screen.
        if (!professor.activeSelf && !GameController.Instance.isTutorial && !GameController.Instance.isComic)
        {
            professor.transform.localPosition = professorStart;
            professor.SetActive(true);
        }
    }
}
