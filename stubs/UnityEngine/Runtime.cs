// Stand-in for the engine's runtime services: Time, Screen, Input, Touch, KeyCode, Application, AsyncOperation, SystemLanguage, Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
	}

	/// <summary>
	/// Screen size is a fixed 1280 by 720 in writable fields here, unlike Unity, where width and
	/// height are read-only and report the real display.
	/// </summary>
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None, E, Escape }

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> buttons = new HashSet<string>();

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// An axis name that was never set gives 0 here, unlike Unity, which throws an
		/// ArgumentException for an axis not defined in the input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static Vector3 acceleration { get; internal set; }
	}

	public enum SystemLanguage { English, Russian, Ukrainian, Belarusian, French, German, Indonesian, Japanese, Italian }

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		/// <summary>$GAME_DATA when set, else a folder in the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".offroad-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>The current scene is replaced by the named one at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestScene(name, 0); }
		/// <summary>The scene is replaced at the end of the next frame; isDone turns true then.</summary>
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name, 1); }
		public static void Quit()
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}
}
