using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the coins' parent: where coins and crystals fly to, the floor they bounce on, and the
/// pools of coins in flight and waiting for reuse.
/// </summary>
public class CoinTweener : MonoBehaviour
{
    public GameObject endPos;
    public GameObject endCrystal;
    public GameObject floor;
    public List<CoinJump> activeCoins = new List<CoinJump>();
    public List<CoinJump> inactiveCoins = new List<CoinJump>();
}
