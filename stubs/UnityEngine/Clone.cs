// Stand-in for UnityEngine (Unity engine): the copy Instantiate makes. Each node of the tree gets a new
// GameObject; each component a new instance (its field initializers run) with its serialized fields
// copied: public and [SerializeField] fields, arrays and List<T> of serializable values, [Serializable]
// plain classes (deep), engine objects (remapped into the copy when they belong to the copied tree,
// shared otherwise: assets, prefabs, objects outside the tree). Other fields keep their initializers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public static partial class Engine
{
    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
    static readonly Dictionary<Type, bool> serializable = new Dictionary<Type, bool>();

    internal static Object Clone(Object original, Transform parent)
    {
        if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        if (src is null) return original.CopyAsset();
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var comps = new List<Component>();
        GameObject root;
        quiet++;
        try
        {
            root = CopyTree(src, parent, map, comps);
            root.name = src.name + "(Clone)";
            if (parent is null) root.transform.localPosition = src.transform.position;
            else if (parent.gameObject.isPrefab) MarkPrefab(root);
            foreach (Component c in comps) CopyFields(c, map[c], map, 0);
        }
        finally { quiet--; }
        WakeTree(root);
        return map[original];
    }

    static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> comps)
    {
        var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
        dst.transform.localPosition = src.transform.localPosition;
        dst.transform.localScale = src.transform.localScale;
        if (parent is not null)
        {
            dst.transform.parentT = parent;
            parent.children.Add(dst.transform);
        }
        map[src] = dst;
        map[src.transform] = dst.transform;
        foreach (Component c in src.components)
        {
            if (c is Transform) continue;
            var n = (Component)Activator.CreateInstance(c.GetType());
            dst.Attach(n);
            map[c] = n;
            comps.Add(c);
        }
        foreach (Transform t in src.transform.children) CopyTree(t.gameObject, dst.transform, map, comps);
        return dst;
    }

    static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
        foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
        if (src is Behaviour b) ((Behaviour)dst).enabledFlag = b.enabledFlag;
    }

    static object Copy(object v, Dictionary<Object, Object> map, int depth)
    {
        if (v == null) return null;
        if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
        Type t = v.GetType();
        if (t.IsValueType || v is string) return v;
        if (depth > 10) return null;
        if (v is Array a)
        {
            var n = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
            return n;
        }
        if (v is IList list)
        {
            var n = (IList)Activator.CreateInstance(t);
            foreach (object e in list) n.Add(Copy(e, map, depth + 1));
            return n;
        }
        ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        object c = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        CopyFields(v, c, map, depth + 1);
        return c;
    }

    /// <summary>The serialized fields of a type and its bases (below Unity's own classes).</summary>
    static FieldInfo[] Fields(Type type)
    {
        if (fieldCache.TryGetValue(type, out FieldInfo[] r)) return r;
        var list = new List<FieldInfo>();
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
            && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                    list.Add(f);
        return fieldCache[type] = list.ToArray();
    }

    /// <summary>What Unity would save of a field's type: engine objects, primitives, enums, strings, structs,
    /// one-dimensional arrays and List&lt;T&gt; of those, and [Serializable] classes of the game or the stand-ins.</summary>
    static bool Serializable(Type t)
    {
        if (serializable.TryGetValue(t, out bool r)) return r;
        if (typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string)) r = true;
        else if (t.IsArray) r = t.GetArrayRank() == 1 && Element(t.GetElementType());
        else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) r = Element(t.GetGenericArguments()[0]);
        else r = t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        return serializable[t] = r;
    }

    static bool Element(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(t);
}
