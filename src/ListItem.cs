/*
 * One lock item with its price and reward multiplier, which RewardedVideoController assigns at
 * startup.
 */
using System;
using UnityEngine;

[Serializable]
public class ListItem
{
    public LockItem lockItem;
    public float multiplier;
    public int price;    
    public bool useMultiplier = true;
}
