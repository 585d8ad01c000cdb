// Test helper: a fresh game in its own data folder, driven by the example's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable
{
	public readonly string Data = Directory.CreateTempSubdirectory("game-test").FullName;

	/// <summary>Prefs lines ("key=value") stand in the file before the start, as a player's earlier saves do.</summary>
	public Game(params string[] prefs)
	{
		Environment.SetEnvironmentVariable("GAME_DATA", Data);
		if (prefs.Length > 0) File.WriteAllLines(Path.Combine(Data, "prefs"), prefs);
		Host.Start();
		Engine.Output = null;
		UnityEngine.Random.InitState(1);
	}

	/// <summary>Runs example commands, one a line; no script may throw meanwhile.</summary>
	public Game Do(params string[] commands)
	{
		foreach (string c in commands) Host.Execute(c);
		Assert.Empty(Engine.Errors);
		return this;
	}

	/// <summary>Starts the menu from the splash and waits until it is drawn.</summary>
	public Game Menu() { return Do("wait 1"); }

	/// <summary>Loads a map the way a player does, from the menu's level screen, and waits for it to start.</summary>
	public Game Map(string name)
	{
		Menu().Do("tap Play now", "tap Next", name == "map1" ? "tap Map 1" : "tap Map 2", "wait 1");
		Assert.Equal(name, Application.loadedLevelName);
		return this;
	}

	public IEnumerable<Drawn> Drawn { get { return Engine.Drawn; } }
	public bool Shows(string text) { return Engine.Drawn.Any(d => d.text == text || d.style == text); }
	public string Text(string style) { return Engine.Drawn.Last(d => d.style == style).text; }
	public string Pref(string key) { return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Stored().FirstOrDefault(p => p.Key == key).Value; }
	public bool Printed(string part) { return Engine.Printed.Any(l => l.Contains(part)); }
	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>().Single(); }
	public static GameObject Car { get { return GameObject.FindGameObjectWithTag("car"); } }

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", null);
		try { Directory.Delete(Data, true); } catch (IOException) { }
	}
}
