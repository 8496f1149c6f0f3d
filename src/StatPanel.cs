using UnityEngine;

/// <summary>
/// One row of the statistics table: the stat's name and its value.
/// </summary>
public class StatPanel : MonoBehaviour
{
    public UILabel statName;
    public UILabel statValue;
}
