/*
 * Drives the game's startup, request pipeline and service wrappers against scripted server
 * replies, and checks what comes back. TestGame.Start takes a JSON map from "Class.method" keys to
 * replies, runs startup and returns the login result. TestGame.Reply scripts the next reply for
 * one key, and TestGame.Request returns what was sent for a class and method. Manager lists,
 * static events and the console are shared by all tests, so each test that changes one undoes it
 * in a finally block or right after use.
 */
using System;
using System.Collections;
using System.IO;
using GameServer;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class CoreTests
{
	// Keeps a part of the user blob, and records whether the runtime config had loaded when its
	// initializer (which names SVZRuntime) ran.
	public class BlobProbe : MonoBehaviour, IUserBlobCallbacks2
	{
		/// <summary>
		/// Static, so the test can read what the component received without finding its instance.
		/// It holds the dictionary given for the "BlobProbe" key of the login blob.
		/// </summary>
		public static Dictionary<string, object> Restored;
		public static bool ConfigLoadedFirst;

		private void Awake()
		{
			// Registering in Awake is what makes RestoreFromBlobData receive this component's
			// entry from the login blob, as the first test checks.
			SVGameManager.Instance.RegisterComponentForUserBlob(this);
			SVStartupManager.AddInitializer(Init, typeof(SVZRuntime));
		}

		private IEnumerator Init()
		{
			// True only if the config reply's keys were already in SVZRuntime.Values when this
			// coroutine first ran.
			ConfigLoadedFirst = SVZRuntime.Values.ContainsKey("CZRT_Energy_Trigger");
			yield return null;
		}

		public void RestoreFromBlobData(Dictionary<string, object> membersAndValues)
		{
			Restored = membersAndValues;
		}
	}

	[Fact]
	public void StartLoadsConfigLogsInAndHandsOutTheBlob()
	{
		// Inserting at index 2 makes TestGame.Start create the probe along with the other startup
		// managers. The finally below removes it so later tests start without it.
		GameStart.Managers.Insert(2, typeof(BlobProbe));
		try
		{
			Dictionary<string, object> login = TestGame.Start(@"{
				""ZrtCfg.get"": {""success"": true, ""result"": {""zrtCfg"": {""CZRT_Energy_Trigger"": 30, ""experiments"": {""nfl_draft"": 2}}}},
				""User.login"": {""success"": true, ""result"": {""currentTime"": 1700000000, ""blob"": {""BlobProbe"": {""points"": 5}}}}}");
			Assert.NotNull(login);
			Assert.Equal(30, SVZRuntime.Current.GetOrDefault("CZRT_Energy_Trigger", 0));
			Assert.Equal(2, ExperimentManager.GetExperimentVariant("nfl_draft"));
			Assert.Equal(0, ExperimentManager.GetExperimentVariant("other"));
			Assert.True(BlobProbe.ConfigLoadedFirst);
			// The test expects a long, not an int, for the JSON integer 5.
			Assert.Equal(5L, BlobProbe.Restored["points"]);
			// The login request carries the player id under uid.
			Assert.Equal(SVGameManager.PlayerID, TestGame.Request("User", "login").Params["uid"]);
			Assert.Equal("readService.php", TestGame.Request("ZrtCfg", "get").Endpoint);
		}
		finally
		{
			GameStart.Managers.Remove(typeof(BlobProbe));
		}
	}

	[Fact]
	public void StartWithServerDownReportsFailureAndEnds()
	{
		// Binding to port 0 lets the OS pick a free port. Stopping the listener at once leaves
		// nothing listening there, so the login request cannot connect.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Game.Stop();
		RequestManager.ServerAddress = "http://127.0.0.1:" + port + "/";
		// With no server, StartScene is expected to return null while the scene still reaches Done
		// rather than waiting forever.
		Assert.Null(Game.StartScene());
		Assert.True(Game.Scene.Done);
	}

	[Fact]
	public void RequestPipeline()
	{
		TestGame.Start();
		bool replied = false;
		Dictionary<string, object> got = null;
		BaseService.ServiceResultHandler callback = delegate (Dictionary<string, object> r) { got = r; replied = true; };

		// A result reaches the callback, and each event its handler; unknown events are ignored.
		Dictionary<string, object> eventParams = null;
		// The handler key joins eventType and eventName, so "xy" catches the x/y event. The q/z
		// event has no handler and must be ignored without breaking the reply.
		ServerEventManager.RegisterEventHandler("xy", delegate (Dictionary<string, object> p) { eventParams = p; return true; });
		TestGame.Reply("GameStrategy.setGameStrategy", @"{""success"":true,""result"":{""a"":1},""events"":[{""eventType"":""x"",""eventName"":""y"",""eventParams"":{""b"":2}},{""eventType"":""q"",""eventName"":""z""}]}");
		GameStrategyService.SaveGameStrategy("run", callback);
		// Replies arrive over frames, so the test runs frames until the callback has fired.
		Assert.True(TestGame.RunUntil(() => replied));
		Assert.Equal(1L, got["a"]);
		Assert.Equal(2L, eventParams["b"]);

		// An OOS error goes to the subscriber and the callback is skipped.
		OOSCode raised = OOSCode.None;
		BaseService.OOSErrorHandler onError = delegate (OOSCode code, Dictionary<string, object> response) { raised = code; };
		BaseService.OOSErrorEvent += onError;
		replied = false;
		TestGame.Reply("GameStrategy.setGameStrategy", @"{""success"":false,""error"":7}");
		GameStrategyService.SaveGameStrategy("run", callback);
		// Error 7 is expected to reach the subscriber as OOSCode.LogicFailure.
		Assert.True(TestGame.RunUntil(() => raised != OOSCode.None));
		BaseService.OOSErrorEvent -= onError;
		// Extra frames after unsubscribing give a late callback the chance to run, so the assert
		// below proves it was really skipped.
		Host.RunFrames(3);
		Assert.Equal(OOSCode.LogicFailure, raised);
		Assert.False(replied);

		// Bad JSON gives the callback null.
		TestGame.Reply("GameStrategy.setGameStrategy", "not json");
		GameStrategyService.SaveGameStrategy("run", callback);
		Assert.True(TestGame.RunUntil(() => replied));
		// replied is still false from the skipped call, so RunUntil waits for this reply, and the
		// callback sets got to null.
		Assert.Null(got);

		// With no callback the call still goes out, and its events are still handled.
		eventParams = null;
		TestGame.Reply("FTUE.completeFTUEStep", @"{""success"":true,""events"":[{""eventType"":""x"",""eventName"":""y"",""eventParams"":{""b"":3}}]}");
		FTUEService.CompleteFTUEStep("step_1");
		Assert.True(TestGame.RunUntil(() => eventParams != null));
		// Parameters are recorded as strings keyed by name, here stepId.
		Assert.Equal("step_1", TestGame.Request("FTUE", "completeFTUEStep").Params["stepId"]);
	}

	[Fact]
	public void CheckSequenceNeedsSourceAndSequence()
	{
		TestGame.Start();
		List<bool> results = new List<bool>();
		TestGame.Reply("ping.ping", @"{""success"":true,""result"":{""source"":""s"",""sequence"":4}}");
		// CheckSequence sends ping.ping and should pass true only when the result holds both
		// source and sequence. The second reply drops sequence and must yield false.
		BaseService.CheckSequence(ok => results.Add(ok));
		Assert.True(TestGame.RunUntil(() => results.Count == 1));
		TestGame.Reply("ping.ping", @"{""success"":true,""result"":{""source"":""s""}}");
		BaseService.CheckSequence(ok => results.Add(ok));
		Assert.True(TestGame.RunUntil(() => results.Count == 2));
		Assert.Equal(new[] { true, false }, results);
	}

	[Fact]
	public void ServicesJobSendsEachWrappersClassMethodAndParams()
	{
		// The second key scripts a plain GET for a file path. Its reply is the raw JSON text, not
		// a service envelope.
		TestGame.Start(@"{""Match.getMatchRecap"": {""success"": true, ""result"": {""data"": ""recap""}}, ""GET /fantasy/FantasyData.1.json"": ""{\""week\"":1}""}");
		int before = TestGame.Requests.Count;
		// Console.Out is swapped for a StringWriter so each wrapper's printed "Class.Method ->
		// result" line can be checked. The finally restores it so a failure does not leave later
		// output captured.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			ServicesJobs.Services();
		}
		finally
		{
			Console.SetOut(console);
		}
		// Every call but the CSReport one (which goes to the sign-in service) reaches the server.
		Assert.Equal(before + 40, TestGame.Requests.Count);
		ReceivedRequest recap = TestGame.Request("match", "getMatchRecap");
		Assert.Equal("readService.php", recap.Endpoint);
		Assert.Equal(SVGameManager.PlayerID, recap.Params["uid"]);
		Assert.Equal("match_1", recap.Params["matchId"]);
		// List parameters are sent as JSON array text.
		Assert.Equal(@"[""1002"",""1003""]", TestGame.Request("request", "create").Params["playerIds"]);
		Assert.Contains("MatchService.GetMatchRecap -> {\"data\":\"recap\"}", output.ToString());
		Assert.Contains("FantasyService.FetchFantasyData -> {\"week\":1}", output.ToString());
	}
}
