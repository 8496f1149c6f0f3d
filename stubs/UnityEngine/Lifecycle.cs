// Stand-in for UnityEngine (Unity engine): the engine's inner workings behind Engine's control surface:
// the message calls, activation, destruction, coroutines, the trigger check and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>A script type's message methods, found by name (private ones and base classes' too) and kept.</summary>
internal sealed class Messages
{
    static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
    readonly Type type;
    readonly Dictionary<(string, int), MethodInfo[]> found = new Dictionary<(string, int), MethodInfo[]>();
    internal readonly MethodInfo[] phase; // Update, FixedUpdate

    Messages(Type t)
    {
        type = t;
        phase = new[] { Find("Update", Engine.NoArgs), Find("FixedUpdate", Engine.NoArgs) };
    }

    internal static Messages For(Type t)
    {
        if (!cache.TryGetValue(t, out Messages m)) cache[t] = m = new Messages(t);
        return m;
    }

    /// <summary>The most derived method of that name whose parameters take args.</summary>
    internal MethodInfo Find(string name, object[] args)
    {
        if (!found.TryGetValue((name, args.Length), out MethodInfo[] candidates))
        {
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args.Length) list.Add(m);
            found[(name, args.Length)] = candidates = list.ToArray();
        }
        foreach (MethodInfo m in candidates)
        {
            ParameterInfo[] ps = m.GetParameters();
            int i = 0;
            while (i < ps.Length && (args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]))) i++;
            if (i == ps.Length) return m;
        }
        return null;
    }
}

public static partial class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>(); // creation order, prefabs too
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static readonly List<Collider> colliders = new List<Collider>();
    internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
    internal static readonly bool[,] ignoredLayers = new bool[32, 32];
    internal static readonly HashSet<long> ignoredPairs = new HashSet<long>();
    internal static readonly object[] NoArgs = new object[0];
    static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<Object> queue = new List<Object>();
    static readonly List<(Object obj, double at)> delayed = new List<(Object, double)>();
    static HashSet<long> overlaps = new HashSet<long>();
    const double Eps = 1e-5;

    internal static double time, unscaledTime, fixedTime, fixedAccum, delta, unscaledDelta;
    internal static int frameCount;
    internal static bool inFixed;
    static int quiet; // above 0 while a scene is built or a copy is made: no messages

    // ---- messages ----

    static void Call(MonoBehaviour m, string name, params object[] args)
    {
        if (m.Msgs.Find(name, args) is { } mi) Invoke(m, mi, args);
    }

    /// <summary>Calls mi; a returned IEnumerator runs as a coroutine. An exception is logged (standard
    /// error) and the game goes on, as in Unity.</summary>
    static void Invoke(MonoBehaviour m, MethodInfo mi, object[] args)
    {
        try { if (mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) StartCoroutine(m, e); }
        catch (Exception ex) { LogException(ex); }
    }

    static void LogException(Exception ex) => Console.Error.WriteLine("[Exception] " + ex);

    /// <summary>Update (0) or FixedUpdate (1) on every enabled behaviour of an active object, Start first if due.</summary>
    static void CallAll(int phase)
    {
        foreach (MonoBehaviour m in behaviours.ToArray())
        {
            MethodInfo mi = m.Msgs.phase[phase];
            if (mi == null || m.destroyed || !m.isActiveAndEnabled) continue;
            if (!m.started) Start(m);
            if (!m.destroyed && m.isActiveAndEnabled) Invoke(m, mi, NoArgs);
        }
    }

    static void RunStarts()
    {
        while (pendingStart.Count > 0)
        {
            MonoBehaviour[] list = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (MonoBehaviour m in list) { m.startQueued = false; Start(m); }
        }
    }

    static void Start(MonoBehaviour m)
    {
        if (m.started || m.destroyed || !m.isActiveAndEnabled) return;
        m.started = true;
        Call(m, "Start");
    }

    // ---- activation ----

    /// <summary>Awake the first time the behaviour's object is active, then OnEnable if enabled; Start is queued.</summary>
    internal static void Wake(MonoBehaviour m)
    {
        if (quiet > 0 || m.destroyed || !m.gameObject.activeInHierarchy) return;
        if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
        if (!m.notified && m.isActiveAndEnabled && !m.destroyed) { m.notified = true; Call(m, "OnEnable"); }
        if (!m.started && !m.startQueued && m.isActiveAndEnabled) { m.startQueued = true; pendingStart.Add(m); }
    }

    static void Disable(MonoBehaviour m)
    {
        if (m.notified) { m.notified = false; Call(m, "OnDisable"); }
    }

    static void WakeTree(GameObject go)
    {
        if (quiet > 0 || !go.activeInHierarchy) return;
        foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m) Wake(m);
        foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeFlag) WakeTree(t.gameObject);
    }

    /// <summary>The tree stopped being active: its coroutines stop, OnDisable where OnEnable ran.</summary>
    static void SleepTree(GameObject go)
    {
        foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m) { StopAll(m); Disable(m); }
        foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeFlag) SleepTree(t.gameObject);
    }

    internal static void ActiveChanged(GameObject go, bool was)
    {
        bool now = go.activeInHierarchy;
        if (now != was && now) WakeTree(go);
        else if (now != was) SleepTree(go);
    }

    internal static void EnabledChanged(MonoBehaviour m)
    {
        if (quiet > 0 || m.destroyed || !m.gameObject.activeInHierarchy) return;
        if (m.enabledFlag) Wake(m);
        else Disable(m);
    }

    internal static void MarkPrefab(GameObject go)
    {
        go.isPrefab = true;
        foreach (Component c in go.components) if (c is MonoBehaviour m) StopAll(m);
        foreach (Transform t in go.transform.children) MarkPrefab(t.gameObject);
    }

    // ---- destruction ----

    internal static void Destroy(Object obj, float t)
    {
        if (!Object.Alive(obj)) return;
        if (t > 0f) delayed.Add((obj, time + Exact(t)));
        else if (!queue.Contains(obj)) queue.Add(obj);
    }

    static void EndOfFrame()
    {
        for (int i = 0; i < delayed.Count; i++)
            if (time >= delayed[i].at - Eps) { queue.Add(delayed[i].obj); delayed.RemoveAt(i--); }
        while (queue.Count > 0)
        {
            Object o = queue[0];
            queue.RemoveAt(0);
            DestroyNow(o);
        }
        Compact();
    }

    static void Compact()
    {
        objects.RemoveAll(o => o.destroyed);
        behaviours.RemoveAll(o => o.destroyed);
        colliders.RemoveAll(o => o.destroyed);
    }

    /// <summary>OnDisable (if it was enabled and active), OnDestroy (if it was ever awake), then it equals null.</summary>
    static void DestroyNow(Object o)
    {
        // Destroying a Transform is ignored here without a message, while Unity refuses it with a
        // logged error.
        if (o.destroyed || o is Transform) return;
        if (o is GameObject go)
        {
            if (go.activeInHierarchy) SleepTree(go);
            var all = new List<GameObject>();
            Flatten(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour m && m.awoken && !m.destroyed && !go.isPrefab) Call(m, "OnDestroy");
            go.transform.parentT?.children.Remove(go.transform);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour m) StopAll(m); }
            }
        }
        else if (o is Component c)
        {
            if (c is MonoBehaviour m && !c.gameObject.isPrefab)
            {
                StopAll(m);
                Disable(m);
                if (m.awoken) Call(m, "OnDestroy");
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }
        else o.destroyed = true;
    }

    static void Flatten(GameObject go, List<GameObject> all)
    {
        all.Add(go);
        foreach (Transform t in go.transform.children) Flatten(t.gameObject, all);
    }

    // ---- coroutines ----

    internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
    {
        if (routine == null) throw new ArgumentNullException(nameof(routine));
        if (m.destroyed || !m.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + m.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = m };
        co.stack.Push(routine);
        (m.routines ??= new List<Coroutine>()).Add(co);
        coroutines.Add(co);
        Advance(co);
        return co;
    }

    /// <summary>Runs the routine to its next wait; a nested IEnumerator runs inside it, and its end resumes the outer one.</summary>
    static void Advance(Coroutine co)
    {
        while (true)
        {
            IEnumerator top = co.stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception ex) { LogException(ex); Finish(co); return; }
            if (co.done) return;
            if (!more)
            {
                co.stack.Pop();
                if (co.stack.Count > 0) continue;
                Finish(co);
                return;
            }
            object y = top.Current;
            if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
            co.wait = y;
            co.frame = frameCount;
            if (y is WaitForSeconds w) co.until = time + Exact(w.seconds);
            else if (y is WaitForSecondsRealtime r) co.until = unscaledTime + Exact(r.waitTime);
            return;
        }
    }

    /// <summary>
    /// A yielded Coroutine falls to the last arm, so the waiting routine goes on at the next pass;
    /// Unity instead holds it until that coroutine has finished.
    /// </summary>
    static bool Ready(Coroutine co) => co.wait switch
    {
        WaitForSeconds _ => time >= co.until - Eps,
        WaitForSecondsRealtime _ => unscaledTime >= co.until - Eps,
        AsyncOperation op => op.isDone,
        _ => true,
    };

    /// <summary>After Update: every routine whose wait is over (and that did not wait from this frame) goes on.</summary>
    static void RunCoroutines()
    {
        foreach (Coroutine co in coroutines.ToArray())
            if (!co.done && co.frame < frameCount && Ready(co)) Advance(co);
        coroutines.RemoveAll(c => c.done);
    }

    internal static void Finish(Coroutine co)
    {
        co.done = true;
        co.owner.routines?.Remove(co);
    }

    internal static void StopAll(MonoBehaviour m)
    {
        if (m.routines == null) return;
        foreach (Coroutine co in m.routines) co.done = true;
        m.routines.Clear();
    }

    // ---- physics and scenes ----

    internal static long PairKey(Object a, Object b) => a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;

    /// <summary>After each fixed step: a pair of enabled colliders on active objects, one of them a trigger,
    /// that overlaps on world x now and did not in the last step sends OnTriggerEnter(other) to both objects.
    /// Pairs are swept in order of their left edges; the messages go in the colliders' creation order.</summary>
    static void CheckTriggers()
    {
        // Only world x is compared and no Rigidbody is needed, and OnTriggerStay and OnTriggerExit
        // are never sent. Unity tests the full shapes, needs a Rigidbody on one side of the pair
        // and sends all three messages.
        var live = new List<(Collider c, float x, float w, int n)>();
        foreach (Collider c in colliders)
            if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchy)
                live.Add((c, c.transform.position.x, c.width * Math.Abs(c.transform.lossyScale.x), live.Count));
        live.Sort((p, q) => (p.x - p.w / 2f).CompareTo(q.x - q.w / 2f));
        var now = new HashSet<long>();
        var enter = new List<(int n, int m, Collider a, Collider b)>();
        for (int i = 0; i < live.Count; i++)
        {
            double right = live[i].x + live[i].w / 2.0 + 1e-6 * (1 + Math.Abs(live[i].x) + live[i].w);
            for (int j = i + 1; j < live.Count && live[j].x - live[j].w / 2.0 <= right; j++)
            {
                var (p, q) = live[i].n < live[j].n ? (live[i], live[j]) : (live[j], live[i]);
                Collider a = p.c, b = q.c;
                if (!a.isTrigger && !b.isTrigger || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                if (ignoredLayers[a.gameObject.layer & 31, b.gameObject.layer & 31]) continue;
                long key = PairKey(a, b);
                if (ignoredPairs.Contains(key) || Math.Abs(p.x - q.x) > (p.w + q.w) / 2f) continue;
                now.Add(key);
                if (!overlaps.Contains(key)) enter.Add((p.n, q.n, a, b));
            }
        }
        overlaps = now;
        enter.Sort((e, f) => e.n != f.n ? e.n.CompareTo(f.n) : e.m.CompareTo(f.m));
        foreach (var e in enter)
        {
            Send(e.a.gameObject, "OnTriggerEnter", e.b);
            Send(e.b.gameObject, "OnTriggerEnter", e.a);
        }
    }

    static void AdvanceScenes()
    {
        foreach (AsyncOperation op in asyncOps.ToArray())
        {
            // A load here always needs nine calls of this method to reach 0.9, whatever the scene.
            // In Unity the time depends on the load, though it holds at 0.9 until
            // allowSceneActivation in the same way.
            op.steps = Math.Min(op.steps + 1, 9);
            op.progress = op.steps / 10f;
            if (op.steps < 9 || !op.allowSceneActivation) continue;
            asyncOps.Remove(op);
            LoadScene(op.scene);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}
