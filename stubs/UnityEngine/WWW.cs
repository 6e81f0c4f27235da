// Stand-in for the Unity engine: WWW and WWWForm doing real HTTP with HttpClient. HTTP_PROXY is read at each request
// (so a host may set it while running); without it HttpClient's default proxy applies.
// The request runs on a background task; a coroutine yielding the WWW waits until it is done.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		class EnvProxy : IWebProxy
		{
			static Uri Env() { string p = Environment.GetEnvironmentVariable("HTTP_PROXY"); return string.IsNullOrEmpty(p) ? null : new Uri(p); }
			public ICredentials Credentials { get; set; }
			public Uri GetProxy(Uri destination) => Env() ?? HttpClient.DefaultProxy.GetProxy(destination);
			public bool IsBypassed(Uri host) => Env() == null && HttpClient.DefaultProxy.IsBypassed(host);
		}

		static readonly HttpClient _http = new HttpClient(new HttpClientHandler { Proxy = new EnvProxy() });
		readonly CancellationTokenSource _cancel = new CancellationTokenSource();
		readonly Task _task;
		byte[] _bytes = new byte[0];
		string _error;
		Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public string url { get; }

		public WWW(string url) : this(url, null, null) { }

		// With postData a POST, else a GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			_task = Task.Run(() => Fetch(postData, headers));
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && req.Content != null)
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage resp = await _http.SendAsync(req, _cancel.Token))
				{
					var got = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					got["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (var h in resp.Headers) got[h.Key] = string.Join(", ", h.Value);
					foreach (var h in resp.Content.Headers) got[h.Key] = string.Join(", ", h.Value);
					_headers = got;
					_bytes = await resp.Content.ReadAsByteArrayAsync(_cancel.Token);
					if (!resp.IsSuccessStatusCode) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
		}

		public bool isDone => _task.IsCompleted;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? _error : null;
		public byte[] bytes => isDone ? _bytes : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public int bytesDownloaded => bytes.Length;
		public Dictionary<string, string> responseHeaders => isDone ? _headers : new Dictionary<string, string>();
		public Texture2D texture => Texture2D.FromImage(bytes);

		public void Dispose() => _cancel.Cancel();
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => _fields.Add(new KeyValuePair<string, string>(fieldName, value));

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var f in _fields)
					sb.Append(sb.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
