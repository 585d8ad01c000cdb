// Replacement for the Messenger event-hub package: named events whose listeners run in the order added.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// One table for every signature: a message keeps the signature of its first listener, and a listener
/// or broadcast of another signature throws. A message without listeners does nothing.
/// </summary>
internal static class MessengerTable
{
	static readonly Dictionary<string, Delegate> table = new Dictionary<string, Delegate>();

	internal static void Reset() { table.Clear(); }

	static void Check(string eventType, Delegate listener)
	{
		Delegate d;
		if (table.TryGetValue(eventType, out d) && d.GetType() != listener.GetType())
			throw new InvalidOperationException("Message \"" + eventType + "\" has listeners of type " + d.GetType().Name + ", not " + listener.GetType().Name);
	}
	internal static void Add(string eventType, Delegate listener)
	{
		Check(eventType, listener);
		Delegate d;
		table.TryGetValue(eventType, out d);
		table[eventType] = Delegate.Combine(d, listener);
	}
	internal static void Remove(string eventType, Delegate listener)
	{
		Delegate d;
		if (!table.TryGetValue(eventType, out d)) return;
		Check(eventType, listener);
		d = Delegate.Remove(d, listener);
		if (d == null) table.Remove(eventType); else table[eventType] = d;
	}
	internal static T Get<T>(string eventType) where T : class
	{
		Delegate d;
		if (!table.TryGetValue(eventType, out d)) return null;
		T typed = d as T;
		if (typed == null)
			throw new InvalidOperationException("Message \"" + eventType + "\" is broadcast as " + typeof(T).Name + " but its listeners are " + d.GetType().Name);
		return typed;
	}
}

public static class Messenger
{
	internal static void Reset() { MessengerTable.Reset(); }
	public static void AddListener(string eventType, Callback handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType) { MessengerTable.Get<Callback>(eventType)?.Invoke(); }
}

public static class Messenger<T>
{
	public static void AddListener(string eventType, Callback<T> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1) { MessengerTable.Get<Callback<T>>(eventType)?.Invoke(arg1); }
}

public static class Messenger<T, U>
{
	public static void AddListener(string eventType, Callback<T, U> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T, U> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2) { MessengerTable.Get<Callback<T, U>>(eventType)?.Invoke(arg1, arg2); }
}

public static class Messenger<T, U, V>
{
	public static void AddListener(string eventType, Callback<T, U, V> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T, U, V> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2, V arg3) { MessengerTable.Get<Callback<T, U, V>>(eventType)?.Invoke(arg1, arg2, arg3); }
}
