// Stand-in for UnityEngine (Unity engine): Object, the base of every engine object and asset: its
// name, the null test that a destroyed object fails, Instantiate and Destroy.
namespace UnityEngine;

public class Object
{
    static int lastId;
    internal int id = ++lastId;
    internal bool destroyed;
    string mName = "";

    public virtual string name { get => mName; set => mName = value; }

    internal static bool Alive(Object o) => o is not null && !o.destroyed;

    /// <summary>A destroyed object equals null and is false, as in Unity.</summary>
    public static implicit operator bool(Object o) => Alive(o);
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
    public override int GetHashCode() => id;
    public override string ToString() => name + " (" + GetType().Name + ")";

    /// <summary>A copy of a GameObject's tree, or of a component's object (the copied component is
    /// returned); an asset is copied member by member.</summary>
    public static Object Instantiate(Object original) => Engine.Clone(original, null);
    /// <summary>The copy is put under parent, keeping its local position.</summary>
    public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent);
    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);

    /// <summary>Removes obj at the end of the frame (after t seconds of game time).</summary>
    public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
    public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

    internal Object CopyAsset()
    {
        Object c = (Object)MemberwiseClone();
        c.id = ++lastId;
        c.mName = mName + "(Clone)";
        return c;
    }
}

/// <summary>Placeholder art: a name only.</summary>
public class Sprite : Object
{
    public Sprite(string name) { this.name = name; }
}

public class Texture : Object
{
    public Texture(string name) { this.name = name; }
}

/// <summary>A silent sound: a name and a length in seconds.</summary>
public class AudioClip : Object
{
    public float length { get; set; }
    public AudioClip(string name, float length) { this.name = name; this.length = length; }
}
