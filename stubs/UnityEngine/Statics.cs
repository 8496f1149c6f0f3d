// Stand-in for UnityEngine (Unity engine): Time, Random, Mathf, Debug, Application, Screen,
// SystemInfo and Input. Screen, SystemInfo and Input are set by the player and the tests.
using System;

namespace UnityEngine;

public static class Time
{
    static float scale = 1f;

    /// <summary>The frame's scaled seconds; in FixedUpdate (and trigger messages), fixedDeltaTime.</summary>
    public static float deltaTime => inFixed ? fixedDeltaTime : (float)Engine.delta;
    public static float unscaledDeltaTime => (float)Engine.unscaledDelta;
    /// <summary>Scaled seconds since the start (the fixed step's time during a fixed step).</summary>
    public static float time => (float)(inFixed ? Engine.fixedTime : Engine.time);
    public static float fixedDeltaTime { get; set; } = 0.02f;
    /// <summary>0 stops scaled time and the fixed steps.</summary>
    public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

    static bool inFixed => Engine.inFixed;
}

public static class Random
{
    static System.Random rng = new System.Random(0);
    internal static void Seed(int seed) { rng = new System.Random(seed); }

    /// <summary>min to max - 1 (min when max is not above it).</summary>
    public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
    public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
}

public static class Mathf
{
    public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Max(int a, int b) => a > b ? a : b;
    public static float Min(float a, float b) => a < b ? a : b;
    public static float Abs(float f) => Math.Abs(f);
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0f, 1f);
}

/// <summary>Prints to standard output, prefixed "[Debug] ".</summary>
public static class Debug
{
    public static void Log(object message) => Console.WriteLine("[Debug] " + message);
    public static void LogWarning(object message) => Console.WriteLine("[Debug] Warning: " + message);
    public static void LogError(object message) => Console.WriteLine("[Debug] Error: " + message);
}

public static class Application
{
    /// <summary>Prints "OpenURL: url".</summary>
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
}

public static class Screen
{
    public static int width { get; set; }
    public static int height { get; set; }
}

public static class SystemInfo
{
    public static int processorCount { get; set; }
}

public static class Input
{
    /// <summary>The touch's screen position in pixels, set by whoever touches.</summary>
    public static Vector3 mousePosition { get; set; }
}
