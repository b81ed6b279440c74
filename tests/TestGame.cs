using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;

/// <summary>
/// Shared test helper: starts the server stand-in with the given data (a file, JSON text, or none)
/// on a free loopback port, resets the engine, starts the game and runs frames until log-in has ended.
/// </summary>
public static class TestGame
{
	public static Server Server
	{
		get { return Game.Server; }
	}

	/// <summary>
	/// Returns the log-in result, or null if log-in failed.
	/// </summary>
	public static Dictionary<string, object> Start(string data = null)
	{
		string file = data;
		if (data != null && data.TrimStart().StartsWith("{"))
		{
			file = Path.GetTempFileName();
			File.WriteAllText(file, data);
		}
		return Game.Start(file, TextWriter.Null);
	}

	/// <summary>
	/// Sets the server's reply envelope (JSON text) for "class.method", or the body for "GET /path".
	/// </summary>
	public static void Reply(string key, string json)
	{
		lock (Server.Replies)
		{
			Server.Replies[key] = json;
		}
	}

	/// <summary>
	/// The requests the server stand-in has received so far, oldest first.
	/// </summary>
	public static List<ReceivedRequest> Requests
	{
		get
		{
			lock (Server.Requests)
			{
				return new List<ReceivedRequest>(Server.Requests);
			}
		}
	}

	/// <summary>
	/// The last request for class.method (any case), or null.
	/// </summary>
	public static ReceivedRequest Request(string serviceClass, string method)
	{
		return Requests.LastOrDefault(r => string.Equals(r.Class, serviceClass, StringComparison.OrdinalIgnoreCase) && string.Equals(r.Method, method, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>
	/// Runs frames until done, at most the given real seconds; false if it timed out.
	/// </summary>
	public static bool RunUntil(Func<bool> done, float realSeconds = 10)
	{
		return Host.RunUntil(done, realSeconds);
	}
}
