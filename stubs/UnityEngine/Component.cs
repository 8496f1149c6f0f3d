// Stand-in for UnityEngine (Unity engine): Component, Behaviour, MonoBehaviour and Transform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    /// <summary>A component's name is its object's.</summary>
    public override string name
    {
        get => gameObject is null ? base.name : gameObject.name;
        set { if (gameObject is null) base.name = value; else gameObject.name = value; }
    }

    public bool CompareTag(string t) => gameObject.tag == t;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    internal bool enabledFlag = true;

    /// <summary>On a MonoBehaviour of an active object, setting it runs OnEnable / OnDisable.</summary>
    public bool enabled
    {
        get => enabledFlag;
        set
        {
            if (enabledFlag == value) return;
            enabledFlag = value;
            if (this is MonoBehaviour m) Engine.EnabledChanged(m);
        }
    }

    public bool isActiveAndEnabled => enabledFlag && gameObject is not null && gameObject.activeInHierarchy;
}

/// <summary>A script. The engine finds its messages (Awake, Start, Update, ...) by name, private ones too.</summary>
public class MonoBehaviour : Behaviour
{
    internal bool awoken, notified, started, startQueued; // notified: OnEnable ran and OnDisable not since
    internal List<Coroutine> routines;
    Messages msgs;
    internal Messages Msgs => msgs ??= Messages.For(GetType());

    /// <summary>Runs routine at once up to its first yield; null (with an error logged) when the object is inactive.</summary>
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

/// <summary>Position and scale in a tree; no rotation. World position = parent's world position +
/// parent's world scale * local position.</summary>
public class Transform : Component
{
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();

    internal Transform() { }

    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    public Vector3 lossyScale => parentT is null ? localScale : Mul(parentT.lossyScale, localScale);

    public Vector3 position
    {
        get => parentT is null ? localPosition : parentT.position + Mul(parentT.lossyScale, localPosition);
        set => localPosition = parentT is null ? value : Div(value - parentT.position, parentT.lossyScale);
    }

    public Vector3 right => new Vector3(1f, 0f, 0f);

    /// <summary>Unlike Unity, setting the parent keeps the local position and scale.</summary>
    public Transform parent { get => parentT; set => SetParent(value); }

    public void SetParent(Transform p)
    {
        if (ReferenceEquals(p, parentT)) return;
        bool was = gameObject.activeInHierarchy;
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        if (p is not null && p.gameObject.isPrefab) Engine.MarkPrefab(gameObject);
        Engine.ActiveChanged(gameObject, was);
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
    static float D(float a, float b) => b == 0f ? 0f : a / b;
}
