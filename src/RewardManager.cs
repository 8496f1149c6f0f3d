using UnityEngine;

/// <summary>
/// Pays the roulette's prizes.
/// </summary>
public class RewardManager : MonoBehaviour
{
    public static RewardManager Instance;

    /// <summary>
    /// money and crystals are paid as amounts, spin gives more roulette spins, the others start
    /// one of the small boosts.
    /// </summary>
    public enum RewardType
    {
        money = 0,
        crystals,
        spin,
        crit,
        taps,
        speed
    }

    public Roulette roulette;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Money arrives already scaled by RoulettePrize.RecalculateGold, so it is added as it is.
    /// </summary>
    public void AddCurrency(RewardType type, float amount)
    {
        switch (type)
        {
            case RewardType.money:
                GameController.Instance.AddMoney(amount);
                break;
            case RewardType.crystals:
                GameController.Instance.AddCrystals((int)amount);
                break;
            case RewardType.spin:
                roulette.AddCoin((int)amount);
                break;
            case RewardType.crit:
                Abilities.Instance.smallCrit.ActivateMe();
                break;
            case RewardType.taps:
                Abilities.Instance.tapTap.ActivateMe();
                break;
            case RewardType.speed:
                Abilities.Instance.smallSpeed.ActivateMe();
                break;
        }
    }
}
