using UnityEngine;

/// <summary>
/// Prefab data of one era ("EraInfo/Era" + n): its cars and its scenery, read by EraManager.
/// </summary>
public class EraInfo : MonoBehaviour
{
    public GameObject hero;
    public GameObject enemy1;
    public GameObject enemy2;
    public GameObject mini;
    public GameObject boss;
    public GameObject location;
}
