// Stand-in for UnityEngine (Unity engine): Collider, Collision, Rigidbody and Physics. There are no
// solid bodies and no gravity: only triggers, judged on world x (see Engine's trigger check).
namespace UnityEngine;

public class Collider : Component
{
    /// <summary>A disabled collider touches nothing; enabled again, a pair it overlaps enters anew.</summary>
    public bool enabled = true;
    public bool isTrigger;
    /// <summary>The stand-in's own: the collider's width in local units (scaled by the object's world x scale).</summary>
    public float width;
}

/// <summary>What OnCollisionEnter receives; never sent here, as nothing is solid.</summary>
public class Collision
{
    public GameObject gameObject { get; internal set; }
    public Collider collider { get; internal set; }
}

/// <summary>Takes forces; nothing moves.</summary>
public class Rigidbody : Component
{
    public void AddForce(float x, float y, float z) { }
}

public static class Physics
{
    public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
    {
        if (ignore) Engine.ignoredPairs.Add(Engine.PairKey(a, b));
        else Engine.ignoredPairs.Remove(Engine.PairKey(a, b));
    }

    public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
    {
        Engine.ignoredLayers[layer1 & 31, layer2 & 31] = Engine.ignoredLayers[layer2 & 31, layer1 & 31] = ignore;
    }
}
