/*
 * Declares the lock kinds, simple or shop, and whether a reward is free or needs a video.
 */
using UnityEngine;

public enum TypeOfLock { SimpleLock,  Shop }

public enum TypeOfReward { Free, Video };
