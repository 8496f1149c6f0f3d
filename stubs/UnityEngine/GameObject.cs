// Stand-in for UnityEngine (Unity engine): GameObject, a named node of the scene that holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool activeFlag = true, isPrefab;

    public Transform transform { get; }
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }

    public GameObject() : this("New Game Object") { }

    /// <summary>During a scene build it waits for the scene's wake; otherwise it is live at once.</summary>
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform();
        Attach(transform);
        Engine.objects.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeSelf => activeFlag;
    /// <summary>False for prefabs, as for Unity's prefab assets.</summary>
    public bool activeInHierarchy =>
        activeFlag && !destroyed && !isPrefab && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

    /// <summary>Runs OnEnable/OnDisable (and a first Awake) down the tree when that changes its state.</summary>
    public void SetActive(bool value)
    {
        if (activeFlag == value) return;
        bool was = activeInHierarchy;
        activeFlag = value;
        Engine.ActiveChanged(this, was);
    }

    public T GetComponent<T>()
    {
        foreach (Component c in components) if (c is T t) return t;
        return default;
    }

    public Component GetComponent(Type type)
    {
        foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
        return null;
    }

    /// <summary>Adds the components named by [RequireComponent] first; Awake and OnEnable run at once
    /// when the object is active (and not being built).</summary>
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        if (type == typeof(Transform)) return transform;
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.type) is null) AddComponent(r.type);
        var c = (Component)Activator.CreateInstance(type);
        Attach(c);
        if (c is MonoBehaviour m) Engine.Wake(m);
        return c;
    }

    internal void Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        if (c is MonoBehaviour m) Engine.behaviours.Add(m);
        else if (c is Collider col) Engine.colliders.Add(col);
    }
}
