using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The stand-in for the Unity player: loads the loading screen, runs the frame loop and turns
/// typed commands into the player's touches.
/// </summary>
public static class Player
{
	/// <summary>
	/// Shades that lie over a button: while one is shown, it takes the button's touches.
	/// </summary>
	public static Dictionary<GameObject, GameObject> Covers = new Dictionary<GameObject, GameObject>();

	/// <summary>
	/// A fresh start: the engine emptied, the scenes registered, PlayerPrefs read from prefsPath,
	/// scene 0 loaded.
	/// </summary>
	public static void Start(string prefsPath, int seed = 0)
	{
		Engine.Reset(prefsPath, seed);
		Covers.Clear();
		GameToolkit.Localization.Localization.Instance.CurrentLanguage = SystemLanguage.English;
		// A phone's screen and cores, so the game runs the same on every machine.
		Screen.width = 720;
		Screen.height = 1280;
		SystemInfo.processorCount = 4;
		// Touches land in the middle of the road.
		Input.mousePosition = new Vector3(360, 900, 0);
		Engine.RegisterScene(0, Scenes.Loading);
		Engine.RegisterScene(1, Scenes.Game);
		Engine.LoadScene(0);
	}

	/// <summary>
	/// Runs one command and returns what it printed.
	/// </summary>
	public static string Run(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return "";
		string arg = parts.Length > 1 ? parts[1].Trim() : null;
		switch (parts[0]) {
			case "wait":
				float s;
				if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) return "usage: wait SECONDS";
				Engine.Run(s);
				return "";
			case "click":
			case "press":
			case "release":
				GameObject go = Find(arg);
				if (go == null) return "no active object named " + arg;
				GameObject cover;
				while (Covers.TryGetValue(go, out cover) && cover.activeInHierarchy) go = cover;
				bool done = parts[0] == "click" ? UICamera.Click(go) : UICamera.Press(go, parts[0] == "press");
				Engine.Frame();
				return done ? "" : arg + " does not respond";
			case "show":
				return Show(arg);
			case "pause":
				Engine.Pause(true);
				return "";
			case "resume":
				Engine.Pause(false);
				Engine.Frame();
				return "";
			case "quit":
				Engine.Quit();
				return "";
			default:
				return "commands: wait S, click NAME, press NAME, release NAME, show [NAME], pause, resume, quit";
		}
	}

	/// <summary>
	/// The active object with that name, the newest first (a copy made last is on top).
	/// </summary>
	public static GameObject Find(string name)
	{
		return Engine.SceneObjects.LastOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	/// <summary>
	/// Every active label under root (or on the whole screen) with its object's name, and the
	/// buttons beside them.
	/// </summary>
	public static string Show(string root)
	{
		GameObject top = root == null ? null : Find(root);
		if (root != null && top == null) return "no active object named " + root;
		StringBuilder sb = new StringBuilder();
		foreach (GameObject g in Engine.SceneObjects) {
			if (!g.activeInHierarchy || (top != null && !Under(g.transform, top.transform))) continue;
			UILabel l = g.GetComponent<UILabel>();
			if (l != null && l.text != "" && l.alpha > 0) sb.AppendLine(g.name + ": " + l.text);
			UIButton b = g.GetComponent<UIButton>();
			if (b != null) sb.AppendLine("[" + g.name + "]" + (b.isEnabled ? "" : " (disabled)"));
		}
		return sb.ToString().TrimEnd();
	}

	static bool Under(Transform t, Transform root)
	{
		for (; t != null; t = t.parent) if (t == root) return true;
		return false;
	}

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "game.prefs");
		Console.WriteLine("Loading... type commands (wait S, click NAME, press NAME, release NAME, show [NAME], pause, resume, quit)");
		string line;
		while ((line = Console.ReadLine()) != null) {
			string output = Run(line);
			if (output != "") Console.WriteLine(output);
			if (line.Trim() == "quit") return;
		}
		Run("quit");
	}
}
