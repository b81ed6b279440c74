// Plain stand-in for the game server: answers the game's service calls and plain GETs from a JSON data file, on 127.0.0.1.
//
// Requests: POST to .../service.php or .../readService.php, body application/x-www-form-urlencoded (query-string fields
// are read too) with the fields `class` (service class), `method`, and each service parameter as its own field. A field
// value carrying %-escapes (the scripts WWW.EscapeURL their JSON parameters) is URL-decoded once more after the form decoding.
// Any other GET is served by its path.
//
// Data file: one JSON object. "<class>.<method>" (matched without regard to case) -> the reply envelope, e.g.
//   {"User.login": {"success": true, "result": {...}, "events": [...]}, "GET /fantasy/12.json": {...}}
// A service call with no entry gets {"success":true,"result":{}}. "GET <path>" (with its query string, or without it)
// -> the reply body: a JSON string value is sent as it is, any other value as JSON text; a GET with no entry gets 404.
// A body object with a "//status" member (e.g. {"//status": 504}) is sent with that HTTP status.
// Keys starting with "//" are comments. Every request prints one line: endpoint, class.method and parameters (or GET path).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class ReceivedRequest
	{
		public string Endpoint;
		public string Class;
		public string Method;
		public Dictionary<string, string> Params;
		public string Line;
	}

	public class Server
	{
		public const string DefaultReply = "{\"success\":true,\"result\":{}}";

		/// <summary>Replies by key ("class.method" or "GET /path"), case-insensitive; filled from the data file, may be changed while running.</summary>
		public readonly Dictionary<string, string> Replies = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public readonly List<ReceivedRequest> Requests = new List<ReceivedRequest>();
		public TextWriter Log = Console.Out;
		public int Port { get; private set; }

		private HttpListener m_listener;

		public string Url
		{
			get { return "http://127.0.0.1:" + Port + "/"; }
		}

		/// <summary>Loads the data file (if given) and listens on 127.0.0.1:port (0 picks a free port).</summary>
		public void Start(int port, string dataFile)
		{
			if (!string.IsNullOrEmpty(dataFile))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(dataFile)))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						if (!p.Name.StartsWith("//"))
						{
							lock (Replies)
							{
								Replies[p.Name] = p.Value.ValueKind == JsonValueKind.String && p.Name.StartsWith("GET ", StringComparison.OrdinalIgnoreCase) ? p.Value.GetString() : p.Value.GetRawText();
							}
						}
					}
				}
			}
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(Url);
			m_listener.Start();
			Thread thread = new Thread(Listen) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (m_listener != null)
			{
				m_listener.Close();
				m_listener = null;
			}
		}

		private void Listen()
		{
			HttpListener listener = m_listener;
			while (listener != null && listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			int status = 200;
			string body;
			try
			{
				body = Handle(context.Request, out status);
			}
			catch (Exception e)
			{
				status = 500;
				body = e.Message;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>The reply body for one request; records and prints it.</summary>
		public string Handle(HttpListenerRequest request, out int status)
		{
			string body = string.Empty;
			if (request.HasEntityBody)
			{
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
			}
			return Handle(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query, body, out status);
		}

		public string Handle(string httpMethod, string path, string query, string body, out int status)
		{
			status = 200;
			string endpoint = path.Substring(path.LastIndexOf('/') + 1);
			bool service = endpoint.Equals("service.php", StringComparison.OrdinalIgnoreCase) || endpoint.Equals("readService.php", StringComparison.OrdinalIgnoreCase);
			ReceivedRequest received = new ReceivedRequest { Endpoint = endpoint, Params = new Dictionary<string, string>() };
			string reply;
			if (service)
			{
				ParseForm(query, received.Params);
				ParseForm(body, received.Params);
				received.Params.Remove("class", out received.Class);
				received.Params.Remove("method", out received.Method);
				StringBuilder line = new StringBuilder(endpoint + " " + received.Class + "." + received.Method);
				foreach (KeyValuePair<string, string> p in received.Params)
				{
					line.Append(' ').Append(p.Key).Append('=').Append(p.Value);
				}
				received.Line = line.ToString();
				reply = Lookup(received.Class + "." + received.Method) ?? DefaultReply;
			}
			else
			{
				received.Method = httpMethod;
				received.Line = httpMethod + " " + path + query;
				reply = Lookup("GET " + path + query) ?? Lookup("GET " + path);
				if (reply == null)
				{
					status = 404;
					reply = string.Empty;
				}
				else if (reply.Contains("\"//status\""))
				{
					status = JsonDocument.Parse(reply).RootElement.GetProperty("//status").GetInt32();
				}
			}
			lock (Requests)
			{
				Requests.Add(received);
			}
			Log?.WriteLine(received.Line);
			return reply;
		}

		private string Lookup(string key)
		{
			lock (Replies)
			{
				string reply;
				return Replies.TryGetValue(key, out reply) ? reply : null;
			}
		}

		private static void ParseForm(string form, Dictionary<string, string> into)
		{
			foreach (string pair in (form ?? string.Empty).TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
				into[key] = value.Contains('%') ? WebUtility.UrlDecode(value) : value;
			}
		}
	}

	public static class Program
	{
		/// <summary>GameServer [--port N] [--data FILE]: serves until the process is stopped.</summary>
		public static void Main(string[] args)
		{
			int port = 0;
			string data = Path.Combine(AppContext.BaseDirectory, "sample.json");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port")
				{
					port = int.Parse(args[i + 1]);
				}
				else if (args[i] == "--data")
				{
					data = args[i + 1];
				}
			}
			Server server = new Server();
			server.Start(port, data);
			Console.WriteLine("game server stand-in on " + server.Url + " with " + data);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
