// Stand-in for UnityEngine's WWW and UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient, host names mapped by STUB_HOSTS, finished on a frame of EngineLoop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>One HTTP exchange. Hosts not named in STUB_HOSTS (other than 127.0.0.1/localhost) fail as with no network.</summary>
	internal sealed class HttpJob
	{
		/// <summary>
		/// Every request gives up after 30 seconds, whereas Unity's UnityWebRequest has no timeout
		/// by default and sets one through a timeout property, which this class lacks.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<HttpResponseMessage> task;
		readonly Action finished;
		public bool done, networkError;
		public string error;
		public long code;
		public byte[] data = new byte[0];

		public HttpJob(string url, string method, byte[] body, IDictionary<string, string> headers, Action finished)
		{
			this.finished = finished;
			string target = Map(url);
			if (target == null) { error = "Cannot resolve destination host"; networkError = true; }
			else if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = new Uri(target).LocalPath;
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else { error = "Couldn't open file " + path; networkError = true; }
			}
			else
			{
				var req = new HttpRequestMessage(new HttpMethod(method), target);
				if (body != null) req.Content = new ByteArrayContent(body);
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				task = client.SendAsync(req);
			}
			EngineLoop.pollers.Add(Poll);
		}

		/// <summary>The URL to request: the host mapped through STUB_HOSTS ("host=ip:port;..."), or null when there is no way to it.</summary>
		static string Map(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return null;
			if (u.IsFile) return url;
			if (u.Host == "127.0.0.1" || u.Host == "localhost") return url;
			foreach (string pair in (Environment.GetEnvironmentVariable("STUB_HOSTS") ?? "").Split(';'))
			{
				int eq = pair.IndexOf('=');
				// A matched host is always sent as plain http to the mapped address, even when the
				// URL asked for https, which Unity would keep.
				if (eq > 0 && string.Equals(pair.Substring(0, eq).Trim(), u.Host, StringComparison.OrdinalIgnoreCase))
					return "http://" + pair.Substring(eq + 1).Trim() + u.PathAndQuery;
			}
			return null;
		}

		/// <summary>Called at the start of each frame: a sent request is waited for (up to 10 s) and finishes on this frame.</summary>
		void Poll()
		{
			// This wait blocks the whole frame for up to 10 s while the request is still under
			// way, whereas Unity finishes requests in the background without stalling frames.
			if (task != null && !((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10))) return;
			EngineLoop.pollers.Remove(Poll);
			if (task != null)
			{
				if (task.IsFaulted || task.IsCanceled)
				{
					networkError = true;
					error = task.IsCanceled ? "Request timeout" : "Cannot connect to destination host";
				}
				else
				{
					HttpResponseMessage r = task.Result;
					try { data = r.Content.ReadAsByteArrayAsync().Result; }
					catch (Exception) { networkError = true; error = "Cannot connect to destination host"; }
					if (!networkError)
					{
						code = (long)r.StatusCode;
						if (code >= 400) error = code + " " + r.ReasonPhrase;
					}
				}
			}
			done = true;
			finished?.Invoke();
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly HttpJob job;
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var h = new Dictionary<string, string>();
			if (postData != null) h["Content-Type"] = "application/x-www-form-urlencoded";
			if (headers != null) foreach (var kv in headers) h[kv.Key] = kv.Value;
			job = new HttpJob(url, postData == null ? "GET" : "POST", postData, h, null);
		}
		/// <summary>
		/// The version is ignored and nothing is cached, whereas Unity's LoadFromCacheOrDownload
		/// keeps downloaded asset bundles in a cache keyed by that version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get; private set; }
		public bool isDone { get { return job.done; } }
		public override bool keepWaiting { get { return !job.done; } }
		public string error { get { return job.done ? job.error : null; } }
		public byte[] bytes { get { return job.done ? job.data : new byte[0]; } }
		public string text { get { return job.done ? System.Text.Encoding.UTF8.GetString(job.data) : ""; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		HttpJob job;
		UnityWebRequestAsyncOperation op;

		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
		{
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null); }
		public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, "DELETE"); }
		public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, System.Text.Encoding.UTF8.GetBytes(bodyData)); }
		public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
		public static UnityWebRequest Post(string uri, string postData)
		{
			var r = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData))));
			r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
			return r;
		}

		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public bool isDone { get { return job != null && job.done; } }
		public bool isNetworkError { get { return isDone && job.networkError; } }
		public bool isHttpError { get { return isDone && !job.networkError && job.code >= 400; } }
		public string error { get { return !isDone ? null : job.networkError ? job.error : job.code >= 400 ? "HTTP/1.1 " + job.error : null; } }
		public long responseCode { get { return isDone ? job.code : -1; } }

		public void SetRequestHeader(string name, string value) { headers[name] = value; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// A second send returns the first operation here, while Unity throws
			// InvalidOperationException when a request is sent again.
			if (op != null) return op;
			op = new UnityWebRequestAsyncOperation();
			job = new HttpJob(url, method, uploadHandler?.data, headers, () =>
			{
				if (downloadHandler != null) downloadHandler.bytes = job.data;
				op.Finish();
			});
			return op;
		}
		public AsyncOperation Send() { return SendWebRequest(); }
		public void Dispose() { }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation { }

	public class DownloadHandler : IDisposable
	{
		internal byte[] bytes = new byte[0];
		public byte[] data { get { return bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public void Dispose() { }
	}
	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public class UploadHandler : IDisposable
	{
		internal byte[] payload;
		public byte[] data { get { return payload; } }
		public void Dispose() { }
	}
	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { payload = data; }
	}
}
