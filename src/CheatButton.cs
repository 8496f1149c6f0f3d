using UnityEngine;

/// <summary>
/// КНОПКА ДЛЯ ПЕРЕХОДА МЕЖДУ УРОВНЯМИ
/// </summary>


public class CheatButton : MonoBehaviour 
{
    public int num;

    /// <summary>
    /// Moves one era forward (num above 0) or back, then drops a gold rain and resets the race so
    /// the new era's cars appear.
    /// </summary>
    void OnClick()
    {
        EraManager.Instance.CheatEra(num);
        GameController.Instance.finish.GetComponent<MoveFinish>().goldRain.SpawnOnFinish(1, 30000.0f, false);
        GameController.Instance.finish.GetComponent<MoveFinish>().ChangeCars();
        GameController.Instance.finish.GetComponent<MoveFinish>().ResetAll();
    }
}
