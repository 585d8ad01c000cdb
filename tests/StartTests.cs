/*
 * Checks that the game starts in the load scene and moves to the menu, and that every text key the
 * source reads has a non-blank value in each of the seven language files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashLoadsTheMenu()
	{
		using (var g = new Game())
		{
			// The load scene switches to the menu within 0.1 s, and the menu is drawn after
			// another 0.1 s.
			Assert.Equal("load", Application.loadedLevelName);
			g.Do("wait 0.1");
			Assert.Equal("menu", Application.loadedLevelName);
			g.Do("wait 0.1");
			Assert.True(g.Shows("Play now"));
		}
	}

	[Fact]
	public void EveryTextHasEveryLanguage()
	{
		string root = Path.Combine(System.AppContext.BaseDirectory, "..", "..", "..", "..", "src");
		string[] keys = Directory.GetFiles(root, "*.cs", SearchOption.AllDirectories)
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetTextValue\\(\"([^\"]*)\"\\)").Select(m => m.Groups[1].Value)).Distinct().ToArray();
		Assert.Equal(81, keys.Length);
		foreach (string lang in new[] { "en", "ru", "de", "ja", "it", "id", "fr" })
		{
			var texts = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Localization", lang + ".txt"))
				.Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
			// A missing key gives null, which fails with the language and key named.
			foreach (string key in keys) Assert.False(string.IsNullOrWhiteSpace(texts.GetValueOrDefault(key)), lang + ": " + key);
		}
	}
}
