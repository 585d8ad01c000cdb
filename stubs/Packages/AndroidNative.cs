// Stand-in for the phone platform plugin: singletons, local notifications, the rate dialog and the share intent (prints instead of calling the phone).
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : class, new()
{
	static T single;
	public static T instance { get { return single ?? (single = new T()); } }
}

public class AndroidNotificationManager
{
	/// <summary>The reminders scheduled and not cancelled: title, message, seconds from now.</summary>
	public readonly List<(string title, string message, int seconds)> scheduled = new List<(string, string, int)>();

	public void CancelAllLocalNotifications()
	{
		scheduled.Clear();
		Debug.Log("Notifications: all cancelled");
	}
	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		scheduled.Add((title, message, seconds));
		Debug.Log("Notification in " + seconds + " s: " + title + " - " + message);
		return scheduled.Count;
	}
}

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

public class AndroidRateUsPopUp
{
	/// <summary>The dialog waiting for the host's answer, if any.</summary>
	public static AndroidRateUsPopUp Open { get; private set; }
	public event Action<AndroidDialogResult> OnComplete;

	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		Debug.Log("Rate dialog: " + title + " - " + message + " (" + url + ")");
		return Open = new AndroidRateUsPopUp();
	}
	/// <summary>The host's answer closes the dialog.</summary>
	public void Answer(AndroidDialogResult result)
	{
		Open = null;
		OnComplete?.Invoke(result);
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Debug.Log("Share: " + caption + " - " + message);
	}
}
