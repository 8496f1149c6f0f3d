// Stand-in for UnityEngine (Unity engine): the stand-in's own control surface, not part of Unity. The
// player (player/) and the tests drive the engine through it: scenes, frames, prefabs, touches, pause, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine;

public static partial class Engine
{
    static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

    static Engine() { Culture(); }

    /// <summary>Destroys everything without messages (scene objects, prefabs, resources, scenes,
    /// coroutines, ignore lists); time 0, timeScale 1; PlayerPrefs read from prefsPath (null: kept in
    /// memory only; a missing file: empty); Random seeded with seed.</summary>
    public static void Reset(string prefsPath, int seed = 0)
    {
        // The last run's scene is unloaded as a scene is (OnDisable, OnDestroy), so that what its
        // behaviours hooked onto static events is let go.
        foreach (GameObject go in objects.ToArray())
            if (!go.destroyed && !go.isPrefab && go.transform.parentT is null) DestroyNow(go);
        foreach (GameObject go in objects)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }
        objects.Clear(); behaviours.Clear(); colliders.Clear(); pendingStart.Clear(); coroutines.Clear();
        queue.Clear(); delayed.Clear(); asyncOps.Clear(); scenes.Clear(); overlaps.Clear();
        ignoredPairs.Clear(); Array.Clear(ignoredLayers);
        Resources.assets.Clear();
        time = unscaledTime = fixedTime = fixedAccum = delta = unscaledDelta = 0;
        frameCount = 0; quiet = 0; inFixed = false;
        Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
        ActiveScene = -1;
        Input.mousePosition = Vector3.zero;
        Random.Seed(seed);
        PlayerPrefs.Load(prefsPath);
        Culture();
    }

    /// <summary>build makes the scene's objects (new GameObject, AddComponent, field values). While it
    /// runs no message is sent; afterwards Awake and OnEnable run for every active object in creation order.</summary>
    public static void RegisterScene(int index, Action build) { scenes[index] = build; }

    /// <summary>At once: the current scene's objects are destroyed (OnDisable, OnDestroy), the scene is
    /// built and woken. Prefabs and resources stay.</summary>
    public static void LoadScene(int index)
    {
        if (!scenes.TryGetValue(index, out Action build)) throw new ArgumentException("No scene registered as " + index);
        foreach (GameObject go in objects.ToArray())
            if (!go.destroyed && !go.isPrefab && go.transform.parentT is null) DestroyNow(go);
        Compact();
        ActiveScene = index;
        quiet++;
        try { build(); }
        finally { quiet--; }
        foreach (GameObject go in objects.ToArray())
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m) Wake(m);
    }

    public static int ActiveScene { get; private set; } = -1;

    /// <summary>One frame of dt unscaled seconds: the clocks advance; pending Starts; the fixed steps
    /// (FixedUpdate, then the trigger check) for the scaled time accumulated; Update; coroutines;
    /// scene loads advance; destruction at the end of the frame.</summary>
    public static void Frame(float dt = 0.02f)
    {
        double step = Exact(dt);
        frameCount++;
        unscaledDelta = step;
        unscaledTime += step;
        delta = step * Time.timeScale;
        time += delta;
        RunStarts();
        double fixedStep = Exact(Time.fixedDeltaTime);
        fixedAccum += delta;
        while (fixedStep > 0 && fixedAccum >= fixedStep - 1e-9)
        {
            fixedAccum -= fixedStep;
            fixedTime += fixedStep;
            inFixed = true;
            try
            {
                CallAll(1);
                CheckTriggers();
            }
            finally { inFixed = false; }
        }
        RunStarts();
        CallAll(0);
        RunCoroutines();
        AdvanceScenes();
        EndOfFrame();
    }

    /// <summary>Frames of 0.02 s until seconds of unscaled time have passed.</summary>
    public static void Run(float seconds)
    {
        int n = (int)Math.Ceiling(Exact(seconds) / 0.02 - 1e-6);
        for (int i = 0; i < n; i++) Frame(0.02f);
    }

    /// <summary>Takes go's tree out of the scene: it gets no messages and stays, across scene loads, as
    /// an asset for Instantiate and Resources. Components added to it later get no messages either.</summary>
    public static GameObject MakePrefab(GameObject go)
    {
        go.transform.parentT?.children.Remove(go.transform);
        go.transform.parentT = null;
        MarkPrefab(go);
        return go;
    }

    /// <summary>Every live scene object (not destroyed, not a prefab), in creation order.</summary>
    public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed && !o.isPrefab).ToArray();

    /// <summary>Like SendMessage: calls the named method (public or private, taking these arguments) on every
    /// MonoBehaviour of go, disabled ones too, if go is active in the hierarchy. An exception is logged, as in Unity.</summary>
    public static void Send(GameObject go, string message, params object[] args)
    {
        if (!Object.Alive(go) || !go.activeInHierarchy) return;
        args ??= NoArgs;
        foreach (Component c in go.components.ToArray())
            if (c is MonoBehaviour m && !m.destroyed && m.Msgs.Find(message, args) is { } mi) Invoke(m, mi, args);
    }

    /// <summary>OnApplicationPause(paused) to every enabled behaviour of an active object.</summary>
    public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

    /// <summary>OnApplicationQuit to every enabled behaviour of an active object, then PlayerPrefs.Save().</summary>
    public static void Quit()
    {
        Broadcast("OnApplicationQuit");
        PlayerPrefs.Save();
    }


    static void Broadcast(string message, params object[] args)
    {
        foreach (MonoBehaviour m in behaviours.ToArray())
            if (!m.destroyed && m.isActiveAndEnabled && m.Msgs.Find(message, args) is { } mi) Invoke(m, mi, args);
    }

    /// <summary>A float of seconds as the decimal the caller wrote (0.02f as 0.02), so clocks add up evenly.</summary>
    static double Exact(float f) => float.IsFinite(f) && Math.Abs(f) < 1e9f ? (double)(decimal)f : f;

    static void Culture()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
    }
}
