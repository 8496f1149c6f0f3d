/*
 * Checks a new player's first minutes: a loading percentage that counts up before the game scene
 * opens, a comic that turns pages only after three seconds, and a tutorial that waits a second
 * between steps and ends with the first upgrade. Restarts confirm that the comic and the tutorial
 * are not shown again.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The loading screen, the comic, the tutorial.
/// </summary>
public class StartTests
{
	[Fact]
	public void LoadingCountsUpThenOpensTheGame()
	{
		using (Game g = new Game()) {
			// Starting again with the run's prefs, scene 0 holds for at least 3 s while the
			// percentage rises, and scene 1 opens by 4 s with money at 0.
			Player.Start(g.Prefs);
			g.Run("wait 1");
			Assert.Equal(0, Engine.ActiveScene);
			string first = g.Text("LoadingLabel");
			g.Run("wait 1");
			Assert.True(int.Parse(g.Text("LoadingLabel").TrimEnd('%')) > int.Parse(first.TrimEnd('%')));
			g.Run("wait 1");
			Assert.Equal(0, Engine.ActiveScene);
			g.Run("wait 1");
			Assert.Equal(1, Engine.ActiveScene);
			Assert.Equal("0", g.Text("Money"));
		}
	}

	[Fact]
	public void ComicTurnsPagesAfterThreeSecondsAndIsSeenOnce()
	{
		using (Game g = new Game(skipIntro: false)) {
			// A click before 3 s keeps the first page; a click after 3 s jumps to frame 4.
			Assert.True(GameController.Instance.isComic);
			Assert.True(g.Shown("ComicFrame1"));
			g.Run("click Comic");
			Assert.True(g.Shown("ComicFrame1"));
			g.Run("wait 3", "click Comic");
			Assert.False(g.Shown("ComicFrame1"));
			Assert.True(g.Shown("ComicFrame4"));
			g.Run("click Comic", "wait 3", "click Comic");
			Assert.True(g.Shown("Comic"), "the page waits 3 s again");
			g.Run("wait 3", "click Comic");
			Assert.False(g.Shown("Comic"));
			Assert.False(GameController.Instance.isComic);
			g.Restart();
			Assert.False(g.Shown("Comic"));
		}
	}

	[Fact]
	public void TutorialGuidesTheFirstTapsUntilTheFirstUpgrade()
	{
		// Saving Comic as 1 skips the comic, so the tutorial starts at once.
		using (Game g = new Game(prefs: "i\tComic\t1\n")) {
			Assert.Equal("Tap the road to earn money and push your car!", g.Text("TutorialStep1"));
			g.Run("click TutorialNext");
			Assert.True(g.Shown("Tutorial"), "clicks wait a second");
			g.Run("wait 1", "click TutorialNext");
			Assert.False(g.Shown("Tutorial"));
			// Ten press and release pairs on the tap area set TapText1 to 1 and bring up the
			// upgrade step.
			for (int i = 0; i < 10; i++) g.Run("press TapArea", "release TapArea");
			Assert.Equal("1", g.Text("TapText1"));
			Assert.Equal("Buy your first upgrade!", g.Text("TutorialStep2"));
			Assert.True(g.Shown("Panel1"));
			g.Run("wait 1", "click TutorialNext", "click TapBuy");
			Assert.False(GameController.Instance.isTutorial);
			g.Restart();
			Assert.False(GameController.Instance.isTutorial);
			Assert.False(g.Shown("Tutorial"));
		}
	}
}
