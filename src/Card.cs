/*
 * Shows a card's status badge from saved PlayerPrefs flags and opens its detail view when clicked.
 * Start reads whether the card is owned, opened and upgraded, but owned and opened count only once
 * EraManager reports more than one replay. Default-type character cards share upgrade counters
 * across groups of five indices, and UpdateCharInfo and UpdateCharUI switch the badge between the
 * alarm and ok sprites. AfterApocReset reruns Start to read the flags again.
 */
using UnityEngine;

public class Card : MonoBehaviour
{

    public int cardIndex;
    public CardManager.Type type;
    private bool isChar;
    private bool isOpened;
    private bool isUpgraded;

    public Sprite alarm;
    public Sprite ok;

    public UI2DSprite info;

    private int availableUpgrade;

    private bool isAfterApoc = true;

    void Start()
    {
        isAfterApoc = EraManager.Instance.replays > 1;

        // The key's presence marks the card as owned; a positive stored value marks it as opened.
        isChar = PlayerPrefs.HasKey("Card" + (cardIndex + 1)) && isAfterApoc;
        isOpened = PlayerPrefs.GetInt("Card" + (cardIndex + 1), 0) > 0 && isAfterApoc;
        isUpgraded = PlayerPrefs.GetInt("Card" + (cardIndex + 1) + "ok", 0) == 1;
        info.gameObject.SetActive(isOpened && type != CardManager.Type.Default && cardIndex < 100);
        if (isUpgraded)
        {
            info.sprite2D = ok;
        }
        if (isChar && type == CardManager.Type.Default && cardIndex < 100)
        {
            // Five card indices map to one character number: cardIndex 7 gives 7 / 5 + 1 = 2. The
            // badge appears when that character has available upgrades or a level above zero.
            info.gameObject.SetActive((PlayerPrefs.GetInt("CharUpgradesAvailable" + (cardIndex / 5 + 1), 0) + PlayerPrefs.GetInt("CharUpgradesLevel" + (cardIndex / 5 + 1), 0)) > 0);
            UpdateCharInfo(PlayerPrefs.GetInt("CharUpgradesAvailable" + (cardIndex / 5 + 1), 0));
        }
    }

    public void AfterApocReset()
    {
        Start();
    }

    public void AfterOpen()
    {
        info.gameObject.SetActive(isAfterApoc && !(type == CardManager.Type.Default));
    }

    public void AfterUpgrade()
    {
        info.sprite2D = ok;
    }

    public void UpdateCharUI()
    {
        info.gameObject.SetActive((PlayerPrefs.GetInt("CharUpgradesAvailable" + (cardIndex / 5 + 1), 0) + PlayerPrefs.GetInt("CharUpgradesLevel" + (cardIndex / 5 + 1), 0)) > 0);

        // Alarm sprite while upgrades are waiting, ok sprite otherwise.
        if (availableUpgrade > 0)
        {
            info.sprite2D = alarm;
        }
        else
        {
            info.sprite2D = ok;
        }
    }

    public void UpdateCharInfo(int val)
    {
        availableUpgrade = val;
        UpdateCharUI();
    }

    void OnClick()
    {
        CardManager.Instance.OpenCardInfo(cardIndex, (int)type);
    }
}
