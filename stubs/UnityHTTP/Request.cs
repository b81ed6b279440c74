// Replacement for the UnityHTTP library (namespace HTTP): a real HTTP request whose completion is called back on the game's frame loop.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HTTP
{
	public class Response
	{
		public int status;
		public string Text;
	}

	public class Request
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private static readonly ConcurrentQueue<Action> s_completed = new ConcurrentQueue<Action>();
		private static Dispatcher s_dispatcher;

		public string method;
		public Uri uri;
		/// <summary>The body sent with a POST or PUT; null for none.</summary>
		public string Text;
		public Response response;
		public Exception exception;
		public volatile bool isDone;

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = new Uri(uri);
		}

		/// <summary>Sends the request; callback gets it back (response null on failure) on the game's frame loop.</summary>
		public void Send(Action<Request> callback = null)
		{
			if (s_dispatcher == null)
			{
				GameObject go = new GameObject("HTTP Response Dispatcher");
				Object.DontDestroyOnLoad(go);
				s_dispatcher = go.AddComponent<Dispatcher>();
			}
			Task.Run(async () =>
			{
				try
				{
					using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method.ToUpperInvariant()), uri))
					{
						if (Text != null)
						{
							message.Content = new StringContent(Text);
						}
						using (HttpResponseMessage reply = await s_client.SendAsync(message))
						{
							response = new Response { status = (int)reply.StatusCode, Text = await reply.Content.ReadAsStringAsync() };
						}
					}
				}
				catch (Exception e)
				{
					exception = e;
				}
				s_completed.Enqueue(() =>
				{
					isDone = true;
					if (callback != null)
					{
						callback(this);
					}
				});
			});
		}

		// Runs the completed requests' callbacks once a frame, as the library's dispatcher object does.
		private class Dispatcher : MonoBehaviour
		{
			private void Update()
			{
				DispatchCompleted();
			}
		}

		/// <summary>Runs the callbacks of the requests that have completed.</summary>
		public static void DispatchCompleted()
		{
			Action action;
			while (s_completed.TryDequeue(out action))
			{
				action();
			}
		}
	}
}
