using UnityEngine;

/// <summary>
/// The card collection. A card is open when PlayerPrefs "Card" + (index + 1) is above 0; hero
/// upgrades are kept under "CharUpgradesAvailable" / "CharUpgradesLevel" + (hero + 1).
/// </summary>
public class CardManager : MonoBehaviour
{
    public static CardManager Instance;

    /// <summary>
    /// Default is a hero card; the others name the bonus a card gives, slots 1 to 4 of bonuses.
    /// </summary>
    public enum Type
    {
        Default = 0,
        TapMoney,
        PassiveIncome,
        CritChance,
        Speed
    }

    /// <summary>
    /// Card index of the rival on the road: era * 5 + 1 or + 2 for rivals, + 3 small boss, + 4
    /// boss (era * 5 is the era's hero); 100 to 104 Halloween, 105 to 109 Christmas.
    /// </summary>
    public int currentEnemy;

    /// <summary>
    /// Card objects indexed by card index, each with a Card component; gaps may be left empty.
    /// </summary>
    public GameObject[] cards;

    /// <summary>
    /// Percent bonuses per Type slot, saved as "CardBonus" + slot. GameController reads them:
    /// [1] tap money, [2] passive income, [3] crit chance, [4] race speed. [0] is unused.
    /// </summary>
    public int[] bonuses = new int[5];

    [Space(5)]
    public GameObject cardInfoPrefab;
    public Transform cardInfoParent;

    private GameObject openedInfo;
    private bool isChooseActive;

    void Awake()
    {
        Instance = this;
        bonuses = new int[5];
        for (int i = 1; i < bonuses.Length; i++)
        {
            bonuses[i] = PlayerPrefs.GetInt("CardBonus" + i, 0);
        }
        isChooseActive = PlayerPrefs.GetInt("ChooseIsActive", 0) == 1;
    }

    void Start()
    {
        // A hero choice left open when the game was closed is offered again, as EraManager does.
        if (isChooseActive)
        {
            UIController.Instance.ShowPlanetButton(true);
            UIController.Instance.ShowChoicePanel(true);
        }
    }

    Card GetCard(int index)
    {
        if (index < 0 || index >= cards.Length || cards[index] == null)
        {
            return null;
        }
        return cards[index].GetComponent<Card>();
    }

    /// <summary>
    /// Shows a fresh CardInfo for the card; index and type are set before its Start reads them.
    /// </summary>
    public void OpenCardInfo(int index, int type)
    {
        if (openedInfo)
        {
            Destroy(openedInfo);
        }
        openedInfo = Instantiate(cardInfoPrefab, cardInfoParent);
        CardInfo info = openedInfo.GetComponent<CardInfo>();
        info.index = index;
        info.type = type;
        // The card's own picture is shown large in the info window.
        Card card = GetCard(index);
        UI2DSprite picture = card ? card.GetComponent<UI2DSprite>() : null;
        if (picture && info.cardInfoSprite)
        {
            info.cardInfoSprite.sprite2D = picture.sprite2D;
        }
    }

    /// <summary>
    /// Opens the card once: later calls for an open card change nothing.
    /// </summary>
    public void UnlockByIndex(int index)
    {
        if (PlayerPrefs.GetInt("Card" + (index + 1), 0) != 0)
        {
            return;
        }
        PlayerPrefs.SetInt("Card" + (index + 1), 1);
        Card card = GetCard(index);
        if (card)
        {
            card.AfterOpen();
        }
        StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalCards, 1);
    }

    /// <summary>
    /// Opens the card of the rival just beaten.
    /// </summary>
    public void UnlockCurrent()
    {
        UnlockByIndex(currentEnemy);
    }

    /// <summary>
    /// One more upgrade to spend on the hero; the hero's card is era * 5.
    /// </summary>
    public void AddAvailableUpgrade(int hero)
    {
        int available = PlayerPrefs.GetInt("CharUpgradesAvailable" + (hero + 1), 0) + 1;
        PlayerPrefs.SetInt("CharUpgradesAvailable" + (hero + 1), available);
        Card card = GetCard(hero * 5);
        if (card)
        {
            card.UpdateCharInfo(available);
        }
    }

    /// <summary>
    /// After the last era every card re-reads its state for the new replay count.
    /// </summary>
    public void ResetAfterApoc()
    {
        for (int i = 0; i < cards.Length; i++)
        {
            Card card = GetCard(i);
            if (card)
            {
                card.AfterApocReset();
            }
        }
    }

    /// <summary>
    /// The hero choice is offered (EraManager after an era); saved so it outlasts a restart.
    /// </summary>
    public void ChooseIsActive()
    {
        isChooseActive = true;
        PlayerPrefs.SetInt("ChooseIsActive", 1);
    }

    /// <summary>
    /// A hero was chosen (ChoiceUnit), so the choice is no longer offered.
    /// </summary>
    public void ChooseIsNotActive()
    {
        isChooseActive = false;
        PlayerPrefs.SetInt("ChooseIsActive", 0);
    }
}
