// Stand-in for UnityEngine (Unity engine): the attributes the scripts carry, and SystemLanguage.
using System;

namespace UnityEngine;

/// <summary>A private field that Instantiate copies, as Unity serializes it.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

/// <summary>AddComponent adds the named component first when the object lacks it.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type type;
    public RequireComponent(Type type) { this.type = type; }
}

public enum SystemLanguage { English, Russian }
