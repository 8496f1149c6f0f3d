// Stand-in for UnityEngine (Unity engine): PlayerPrefs, the saved key/value store, and Resources,
// the assets loaded by path. PlayerPrefs live in a text file named by Engine.Reset, one key a line:
// "i|f|s <TAB> key <TAB> value", written as they are (no key or value the game saves holds a tab or a line
// break); floats are written so they read back exactly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine;

public static class PlayerPrefs
{
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    static string file;
    static CultureInfo Inv => CultureInfo.InvariantCulture;

    internal static void Load(string path)
    {
        values.Clear();
        file = path;
        if (path == null || !File.Exists(path)) return;
        foreach (string line in File.ReadAllLines(path))
        {
            string[] p = line.Split('\t');
            if (p.Length != 3) continue;
            string v = p[2];
            values[p[1]] = p[0] == "i" ? int.Parse(v, Inv) : p[0] == "f" ? float.Parse(v, Inv) : v;
        }
    }

    /// <summary>Writes the file (nothing when the prefs are kept in memory only).</summary>
    public static void Save()
    {
        if (file == null) return;
        var sb = new StringBuilder();
        foreach (KeyValuePair<string, object> kv in values.OrderBy(k => k.Key, StringComparer.Ordinal))
        {
            string v = kv.Value is float f ? f.ToString("R", Inv) : Convert.ToString(kv.Value, Inv);
            sb.Append(kv.Value is int ? 'i' : kv.Value is float ? 'f' : 's').Append('\t')
              .Append(kv.Key).Append('\t').Append(v).Append('\n');
        }
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
        File.WriteAllText(file + ".tmp", sb.ToString());
        File.Move(file + ".tmp", file, true);
    }

    /// <summary>A key saved with another type reads as the default.</summary>
    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    public static void SetInt(string key, int value) { values[key] = value; }
    public static void SetFloat(string key, float value) { values[key] = value; }
    public static void SetString(string key, string value) { values[key] = value ?? ""; }
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteAll() { values.Clear(); }
}

public static class Resources
{
    internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    /// <summary>Serves asset under path (as "Sounds/Click", no extension) until Engine.Reset.</summary>
    public static void Register(string path, Object asset) { assets[Norm(path)] = asset; }

    /// <summary>Null for a path nothing was registered under.</summary>
    public static Object Load(string path) => assets.TryGetValue(Norm(path), out Object a) && a ? a : null;

    /// <summary>Every asset registered under the folder (and its subfolders), in registration order.</summary>
    public static Object[] LoadAll(string path) => LoadAll<Object>(path);

    public static T[] LoadAll<T>(string path) where T : Object
    {
        string prefix = Norm(path);
        if (prefix.Length > 0) prefix += "/";
        return assets.Where(kv => kv.Key.StartsWith(prefix, StringComparison.Ordinal) && kv.Value is T && kv.Value)
            .Select(kv => (T)kv.Value).ToArray();
    }

    /// <summary>Nothing to unload: an operation that is already done.</summary>
    public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

    static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');
}
