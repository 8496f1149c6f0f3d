using UnityEngine;

/// <summary>
/// Loads the achievements and passes progress on to every Achieve of the given type.
/// </summary>
public class AchieveManager : MonoBehaviour
{
    public static AchieveManager Instance;

    /// <summary>
    /// Achieve saves its progress by these names, so renaming one loses its saved progress.
    /// </summary>
    public enum Type
    {
        TotalGold = 0,
        TimeInGame,
        ChestsOpened,
        PowerUps,
        ErasOpened,
        RacesWon,
        BossesWon,
        RouletteTaps,
        PrizesOpened
    }

    public Achieve[] achieves;

    private bool isLoaded;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        LoadAll();
    }

    /// <summary>
    /// Runs once, in Start (UIController, read by Achieve.UpdateUI, is set by then) or at the
    /// first AddLevel if that comes earlier, so progress is never added to an unloaded level.
    /// </summary>
    void LoadAll()
    {
        if (isLoaded)
        {
            return;
        }
        isLoaded = true;
        for (int i = 0; i < achieves.Length; i++)
        {
            achieves[i].Load();
        }
    }

    public void AddLevel(Type type, float val)
    {
        LoadAll();
        for (int i = 0; i < achieves.Length; i++)
        {
            if (achieves[i].type == type)
            {
                achieves[i].AddLevel(val);
            }
        }
    }
}
