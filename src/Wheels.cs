using UnityEngine;

/// <summary>
/// Wheel objects of a car prefab and the tweens that bounce them; CarJumping reads them.
/// </summary>
public class Wheels : MonoBehaviour
{
    public GameObject[] wheel1;
    public GameObject[] wheel2;
    public TweenPosition[] wheels;
}
