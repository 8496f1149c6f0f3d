using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1 to 3: the loading screen, the comic, the tutorial.
/// </summary>
public class StartTests
{
	[Fact]
	public void LoadingCountsUpThenOpensTheGame()
	{
		using (Game g = new Game()) {
			Player.Start(g.Prefs);
			g.Run("wait 1");
			Assert.Equal(0, Engine.ActiveScene);
			string first = g.Text("LoadingLabel");
			g.Run("wait 1");
			Assert.True(int.Parse(g.Text("LoadingLabel").TrimEnd('%')) > int.Parse(first.TrimEnd('%')));
			g.Run("wait 2");
			Assert.Equal(1, Engine.ActiveScene);
			Assert.Equal("0", g.Text("Money"));
		}
	}
}
