// The host's command loop: one command a line, each run as frames of the engine stand-in.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class Host
{
	static int finger;

	/// <summary>A fresh engine with the example's scenes, the load scene first.</summary>
	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.Load("load");
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static bool IsNumber(string s) { float f; return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); }

	static Touch TouchAt(TouchPhase phase, float x, float y, float dx = 0, float dy = 0)
	{
		return new Touch { fingerId = finger, phase = phase, position = new Vector2(x, Screen.height - y), deltaPosition = new Vector2(dx, -dy) };
	}

	/// <summary>A touch from (x,y) moving by (dx,dy) over the given frames: Began, Moved or Stationary, Ended.</summary>
	static void Gesture(float x, float y, float dx, float dy, int frames)
	{
		finger++;
		Engine.Touches(TouchAt(TouchPhase.Began, x, y));
		Engine.Step();
		for (int i = 1; i <= frames; i++)
		{
			Engine.Touches(TouchAt(dx == 0 && dy == 0 ? TouchPhase.Stationary : TouchPhase.Moved, x + dx * i / frames, y + dy * i / frames, dx / frames, dy / frames));
			Engine.Step();
		}
		Engine.Touches(TouchAt(TouchPhase.Ended, x + dx, y + dy));
		Engine.Step();
		Engine.Touches();
	}

	static int Frames(string seconds) { return Math.Max(1, (int)Math.Round(F(seconds) / Engine.FrameTime)); }

	/// <summary>Runs one command line; returns false on quit.</summary>
	public static bool Execute(string line)
	{
		int hash = line.IndexOf('#');
		string[] a = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		string rest = string.Join(" ", a.Skip(1));
		switch (a[0])
		{
			case "tap":
				if (a.Length == 3 && IsNumber(a[1]) && IsNumber(a[2])) Tap(F(a[1]), F(a[2]));
				else TapButton(rest);
				break;
			case "hold": Gesture(F(a[1]), F(a[2]), 0, 0, Frames(a[3]) - 2); break;
			case "drag": Gesture(F(a[1]), F(a[2]), F(a[3]), F(a[4]), a.Length > 5 ? Frames(a[5]) - 2 : 10); break;
			case "key":
				Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
				Engine.Step();
				break;
			case "axis": Engine.Axis(a[1], F(a[2])); break;
			case "button": Engine.Button(a[1], a[2] == "1"); break;
			case "tilt": Engine.Tilt(F(a[1])); break;
			case "wait": Engine.Run(F(a[1])); break;
			case "gui": foreach (Drawn d in Engine.Drawn) Console.WriteLine(d); break;
			case "prefs": foreach (var p in ObscuredPrefs.Stored()) Console.WriteLine(p.Key + "=" + p.Value); break;
			case "find":
				foreach (GameObject g in GameObject.FindGameObjectsWithTag(a[1]))
					Console.WriteLine(g.name + " " + g.transform.position + " facing " + g.transform.eulerAngles.y.ToString("0"));
				break;
			case "answer":
				if (AndroidRateUsPopUp.Open == null) Console.WriteLine("no rate dialog is open");
				else AndroidRateUsPopUp.Open.Answer((AndroidDialogResult)Enum.Parse(typeof(AndroidDialogResult), a[1]));
				break;
			case "quit": ObscuredPrefs.Save(); return false;
			default: Console.WriteLine("unknown command: " + a[0]); break;
		}
		return !Engine.QuitRequested;
	}

	/// <summary>A click at (x,y) from the top-left, which is also a touch: Began this frame, Ended the next.</summary>
	public static void Tap(float x, float y)
	{
		Engine.Click(x, y);
		Gesture(x, y, 0, 0, 0);
	}

	/// <summary>Taps the n-th button of the last frame whose text or style name is the text ("Get 2000 2" is the second "Get 2000").</summary>
	static void TapButton(string text)
	{
		int n = 1;
		Drawn[] found = Find(text);
		int last = text.LastIndexOf(' ');
		if (found.Length == 0 && last > 0 && int.TryParse(text.Substring(last + 1), out n)) found = Find(text.Substring(0, last));
		else n = 1;
		if (found.Length < n || n < 1) { Console.WriteLine("no button \"" + text + "\""); return; }
		Rect r = found[n - 1].rect;
		Tap(r.x + r.width / 2, r.y + r.height / 2);
	}

	static Drawn[] Find(string text)
	{
		return Engine.Drawn.Where(d => d.kind == "Button" && (d.text == text || d.style == text)).ToArray();
	}
}
