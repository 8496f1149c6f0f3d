// Stand-in for UnityEngine (Unity engine): what a coroutine may yield (WaitForSeconds,
// WaitForSecondsRealtime, AsyncOperation) besides null (next frame) and a nested IEnumerator.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction { }

/// <summary>Waits seconds of game (scaled) time, counted from each yield, so one instance can be reused.</summary>
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

/// <summary>Waits seconds of real (unscaled) time, counted from each yield.</summary>
public class WaitForSecondsRealtime
{
    public float waitTime { get; set; }
    public WaitForSecondsRealtime(float time) { waitTime = time; }
}

/// <summary>A running routine.</summary>
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal object wait;
    internal double until;
    internal int frame;
    internal bool done;
}

/// <summary>A scene load (SceneManager.LoadSceneAsync) or an unload of assets; yielding it waits until isDone.</summary>
public class AsyncOperation : YieldInstruction
{
    internal int scene = -1, steps;
    public bool isDone { get; internal set; }
    public float progress { get; internal set; }
    /// <summary>While false, a scene load stops at progress 0.9.</summary>
    public bool allowSceneActivation { get; set; } = true;
}
