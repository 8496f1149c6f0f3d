using UnityEngine;

/// <summary>
/// Player settings, saved in PlayerPrefs: sound effects on or off ("Effects", on by default).
/// </summary>
public class SettingsManager : MonoBehaviour
{
    public static SettingsManager Instance;

    public bool isEffect = true;

    void Awake()
    {
        Instance = this;
        isEffect = PlayerPrefs.GetInt("Effects", 1) == 1;
    }

    /// <summary>
    /// The sound button: turns the effects off or back on and saves the choice.
    /// </summary>
    public void SwitchEffects()
    {
        isEffect = !isEffect;
        PlayerPrefs.SetInt("Effects", isEffect ? 1 : 0);
    }
}
