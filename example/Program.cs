// The host example: starts the server stand-in, loads the start scene, runs frames until logged in, then runs a job.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Wellezo.Zdk.ZMiniJSON;

/// <summary>
/// Marks a public static method of the example as a job: `dotnet run --project example -- name`.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class JobAttribute : Attribute
{
	public readonly string Name;
	public readonly string Description;

	public JobAttribute(string name, string description)
	{
		Name = name;
		Description = description;
	}
}

/// <summary>
/// The game as the first scene starts it, against the server stand-in.
/// </summary>
public static class Game
{
	public static GameServer.Server Server;
	public static GameStart Scene;

	/// <summary>
	/// Starts the server stand-in with the data file on a free loopback port, points the game at it,
	/// loads the start scene and runs frames until log-in has ended. Returns the log-in result (null if it failed).
	/// </summary>
	public static Dictionary<string, object> Start(string dataFile, TextWriter serverLog = null)
	{
		Stop();
		Server = new GameServer.Server();
		Server.Log = serverLog ?? Console.Out;
		Server.Start(0, dataFile);
		RequestManager.ServerAddress = Server.Url;
		return StartScene();
	}

	/// <summary>
	/// Registers the framework popups, loads the start scene (against whatever RequestManager.ServerAddress names) and runs frames until log-in has ended.
	/// </summary>
	public static Dictionary<string, object> StartScene()
	{
		Host.Reset();
		ScreenBuilder.RegisterPopups();
		Scene = new GameObject("GameStart").AddComponent<GameStart>();
		Host.RunUntil(() => Scene.Done, 20);
		return Scene.LoginResult;
	}

	/// <summary>
	/// Moves the server stand-in to a state its data file gives: each entry "X@state" takes the place of the reply X.
	/// </summary>
	public static void MoveTo(string state)
	{
		lock (Server.Replies)
		{
			foreach (string key in Server.Replies.Keys.Where(k => k.EndsWith("@" + state, StringComparison.OrdinalIgnoreCase)).ToList())
			{
				Server.Replies[key.Substring(0, key.Length - state.Length - 1)] = Server.Replies[key];
			}
		}
	}

	public static void Stop()
	{
		if (Server != null)
		{
			Server.Stop();
			Server = null;
		}
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		List<string> rest = new List<string>(args);
		string dataFile = Path.Combine(AppContext.BaseDirectory, "sample.json");
		int at = rest.IndexOf("--data");
		if (at >= 0 && at + 1 < rest.Count)
		{
			dataFile = rest[at + 1];
			rest.RemoveRange(at, 2);
		}
		Dictionary<string, MethodInfo> jobs = new Dictionary<string, MethodInfo>();
		foreach (MethodInfo method in typeof(Program).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)))
		{
			JobAttribute job = method.GetCustomAttribute<JobAttribute>();
			if (job != null)
			{
				jobs[job.Name] = method;
			}
		}
		if (rest.Count > 0 && !jobs.ContainsKey(rest[0]))
		{
			Console.WriteLine("Unknown job: " + rest[0]);
			ListJobs(jobs);
			return 1;
		}
		Dictionary<string, object> login = Game.Start(dataFile);
		Console.WriteLine("Logged in as " + SVGameManager.PlayerID + ": " + (login == null ? "FAILED" : Json.Serialize(login)));
		Console.WriteLine("Runtime config: " + Json.Serialize(SVZRuntime.Values));
		int code = login == null ? 1 : 0;
		if (rest.Count == 0)
		{
			ListJobs(jobs);
		}
		else if (login != null)
		{
			jobs[rest[0]].Invoke(null, null);
		}
		Game.Stop();
		return code;
	}

	private static void ListJobs(Dictionary<string, MethodInfo> jobs)
	{
		Console.WriteLine("Jobs:");
		foreach (KeyValuePair<string, MethodInfo> job in jobs.OrderBy(j => j.Key))
		{
			Console.WriteLine("  " + job.Key.PadRight(20) + job.Value.GetCustomAttribute<JobAttribute>().Description);
		}
	}
}
