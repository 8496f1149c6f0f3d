using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started as the player starts it, on its own prefs file, driven by the player's
/// commands.
/// </summary>
public class Game : IDisposable
{
	public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	/// <summary>
	/// What the game printed (the ads, the analytics, the exceptions) since it started.
	/// </summary>
	public readonly StringWriter Printed = new StringWriter();
	static readonly TextWriter console = Console.Out, errors = Console.Error;

	/// <summary>
	/// Prefs that mark the comic and the tutorial as seen.
	/// </summary>
	public const string Intro = "i\tComic\t1\ni\tTutorial\t1\n";

	public static GameController Gc => GameController.Instance;

	/// <summary>
	/// Prefs past the intro at that level of the race, with more after.
	/// </summary>
	public static string At(int level, string more = "")
	{
		return Intro + "i\tcurrentLevel\t" + level + "\n" + more;
	}

	/// <summary>
	/// Starts the player; with skipIntro the comic and tutorial are marked as seen first.
	/// </summary>
	public Game(bool skipIntro = true, string prefs = null)
	{
		Console.SetOut(Printed);
		Console.SetError(Printed);
		if (prefs != null) File.WriteAllText(Prefs, prefs);
		else if (skipIntro) File.WriteAllText(Prefs, Intro);
		Player.Start(Prefs);
		Run("wait 4");
		Assert.Equal(1, Engine.ActiveScene);
	}

	/// <summary>
	/// Quits and starts again on the same prefs, as a player coming back.
	/// </summary>
	public void Restart()
	{
		Run("quit");
		Player.Start(Prefs);
		Run("wait 4");
	}

	public string Run(params string[] lines)
	{
		return string.Join("\n", lines.Select(Player.Run).Where(s => s != ""));
	}

	/// <summary>
	/// Taps n times, ten a second.
	/// </summary>
	public void Taps(int n)
	{
		for (int i = 0; i < n; i++) Run("press TapArea", "release TapArea", "wait 0.1");
	}

	/// <summary>
	/// Taps ten times a second until the race (of the era or of an event) is won or the boss button
	/// shows (a boss lost or declined).
	/// </summary>
	public void Race()
	{
		EraManager e = EraManager.Instance;
		int laps = e.currentLevel + e.currentLevelHallow + e.currentLevelXmas;
		for (int i = 0; i < 250 && e.currentLevel + e.currentLevelHallow + e.currentLevelXmas == laps && !Shown("GoBoss"); i++) Taps(1);
	}

	/// <summary>
	/// The text of the active label of that name.
	/// </summary>
	public string Text(string name)
	{
		GameObject go = Player.Find(name);
		Assert.True(go != null, name + " is not on screen");
		return go.GetComponent<UILabel>().text;
	}

	public bool Shown(string name)
	{
		return Player.Find(name) != null;
	}

	public void Dispose()
	{
		File.Delete(Prefs);
		Console.SetOut(console);
		Console.SetError(errors);
	}
}
