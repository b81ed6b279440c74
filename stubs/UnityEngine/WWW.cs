// Engine stand-in: WWW, a real HTTP GET or POST run on HttpClient in the background (isDone flips when the reply is in), and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
							request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
						else
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			catch (Exception e)
			{
				m_error = e.Message;
				m_done = true;
				return;
			}
			Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_client.SendAsync(request))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync();
					Dictionary<string, string> headers = new Dictionary<string, string>();
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_responseHeaders = headers;
					if (!response.IsSuccessStatusCode)
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			finally
			{
				m_done = true;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 when the reply is in, unlike Unity, which reports the
		/// fraction downloaded so far.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return m_done ? m_responseHeaders : new Dictionary<string, string>(); } }
		/// <summary>
		/// This is always a new blank 2 by 2 texture here, unlike Unity, which decodes the
		/// downloaded image into it.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		/// <summary>
		/// Does nothing here, unlike Unity, which aborts the download and frees its data.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return HttpUtility.UrlEncode(s, e); }
		public static string UnEscapeURL(string s) { return HttpUtility.UrlDecode(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e) { return HttpUtility.UrlDecode(s, e); }
	}

	// Form fields, sent url-encoded.
	public class WWWForm
	{
		readonly List<string> m_fields = new List<string>();

		public void AddField(string fieldName, string value) { m_fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields)); } }
	}
}
