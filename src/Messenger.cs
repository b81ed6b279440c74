/*
 * Keeps one combined delegate per event name; each type argument T has its own separate
 * dictionary.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named broadcast of one value to every listener of that name.
/// </summary>
public static class Messenger<T>
{
	private static readonly Dictionary<string, Callback<T>> s_listeners = new Dictionary<string, Callback<T>>();

	public static void AddListener(string eventType, Callback<T> handler)
	{
		Callback<T> current;
		s_listeners.TryGetValue(eventType, out current);
		// A missing key leaves current null, and null plus the handler is just the handler.
		s_listeners[eventType] = current + handler;
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		Callback<T> current;
		if (s_listeners.TryGetValue(eventType, out current))
		{
			// Removing the last handler leaves null under the key, which Broadcast checks for.
			s_listeners[eventType] = current - handler;
		}
	}

	public static void Broadcast(string eventType, T arg)
	{
		Callback<T> handlers;
		if (s_listeners.TryGetValue(eventType, out handlers) && handlers != null)
		{
			handlers(arg);
		}
	}
}
