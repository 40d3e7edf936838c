// Stand-in for the Unity engine (headless): WWW, the old web request. It does real HTTP (GET, or POST
// with the given bytes and headers) or reads a file:// URL. The request starts at once; the frame loop
// waits for it at the start of the next frame and only then is it done, so runs repeat frame for frame.
// responseHeaders has upper-case keys and "STATUS" (e.g. "HTTP/1.1 200 OK"); error is null on success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		static readonly List<WWW> s_Started = new List<WWW>();

		readonly Task<Result> m_Task;
		Result m_Result;

		class Result
		{
			public byte[] Bytes = new byte[0];
			public string Error;
			public Dictionary<string, string> Headers = new Dictionary<string, string>();
		}

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_Task = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Task.FromResult(ReadFile(url))
				: Send(url, postData, headers == null ? null : new Dictionary<string, string>(headers));
			s_Started.Add(this);
		}

		public string url { get; }
		public bool isDone { get { return m_Result != null; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return m_Result?.Bytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public string error { get { return m_Result?.Error; } }
		public Dictionary<string, string> responseHeaders { get { return m_Result?.Headers ?? new Dictionary<string, string>(); } }

		public void Dispose() { }

		static Result ReadFile(string url)
		{
			var path = Uri.UnescapeDataString(url.Substring("file://".Length));
			if (File.Exists(path)) return new Result { Bytes = File.ReadAllBytes(path) };
			return new Result { Error = "Couldn't open file " + path };
		}

		static async Task<Result> Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			var result = new Result();
			try
			{
				using (var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (postData != null) request.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (var h in headers)
							if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
								request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
					if (postData != null && request.Content.Headers.ContentType == null)
						request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					using (var response = await s_Client.SendAsync(request).ConfigureAwait(false))
					{
						result.Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						int code = (int)response.StatusCode;
						var status = code + " " + response.ReasonPhrase;
						result.Headers["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + status;
						foreach (var h in response.Headers.Concat(response.Content.Headers))
							result.Headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						if (code >= 400) result.Error = status;
					}
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException || e is UriFormatException)
			{
				result.Error = e.Message;
			}
			return result;
		}

		// Called by the frame loop at the start of a frame: every request started before is finished.
		internal static void CompleteStarted()
		{
			var started = s_Started.ToArray();
			s_Started.Clear();
			foreach (var w in started) w.m_Result = w.m_Task.GetAwaiter().GetResult();
		}
	}
}
