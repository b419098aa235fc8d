// Stand-in for the Unity engine: UnityEngine.WWW and WWWForm, web requests really sent over HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client_ = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(60) };
		static readonly List<WWW> pending_ = new List<WWW>();

		readonly CancellationTokenSource cancel_ = new CancellationTokenSource();
		readonly Task task_;
		volatile bool done_;	//!< the answer handed to the game: at the start of the frame after it came, never within a frame
		byte[] bytes_ = new byte[0];
		string error_;


		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		WWW(string url, byte[] post_data, Dictionary<string, string> headers)
		{
			task_ = Send(url, post_data, headers);
			lock (pending_) pending_.Add(this);
		}

		async Task Send(string address, byte[] post_data, Dictionary<string, string> headers)
		{
			await Task.Yield();
			try
			{
				var uri = new Uri(address);
				if (uri.IsFile)
				{
					bytes_ = File.ReadAllBytes(uri.LocalPath);
					return;
				}
				if (uri.Scheme != "http" && uri.Scheme != "https")
				{
					error_ = "Unsupported URL";
					return;
				}
				var request = new HttpRequestMessage(post_data == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (post_data != null) request.Content = new ByteArrayContent(post_data);
				if (headers != null)
					foreach (var h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (var response = await client_.SendAsync(request, cancel_.Token))
				{
					bytes_ = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) error_ = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (OperationCanceledException) when (cancel_.IsCancellationRequested)
			{
				error_ = "Aborted";
			}
			catch (Exception e)
			{
				error_ = e is HttpRequestException || e is TaskCanceledException ? "Cannot connect to destination host" : e.Message;
			}
		}

		/// As the engine updates a request between frames, the game sees its answer from the next frame's start on, so a
		/// request is never done within the call or frame that made it. A caller that waits without running frames gets
		/// the answer at the look after the one that found it come.
		public bool isDone
		{
			get
			{
				if (done_) return true;
				if (!EngineLoop.inFrame && task_.IsCompleted) done_ = true;
				return false;
			}
		}
		public override bool keepWaiting { get { return !isDone; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? error_ : null; } }
		public byte[] bytes { get { return isDone ? bytes_ : new byte[0]; } }
		public string text
		{
			get
			{
				var b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public void Dispose()
		{
			if (!task_.IsCompleted) cancel_.Cancel();
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		/// At a frame's start: blocks until the requests in flight have their answers (at most 30 s), so that frames,
		/// which don't sleep, see an answer come in the frame after the request as a quick local server would give it,
		/// and hands each answer that has come to its request.
		internal static void AwaitPending()
		{
			WWW[] waiting;
			lock (pending_) waiting = pending_.ToArray();
			if (waiting.Length > 0) Task.WaitAll(Array.ConvertAll(waiting, w => w.task_), TimeSpan.FromSeconds(30));
			lock (pending_)
				foreach (var w in waiting)
					if (w.task_.IsCompleted)
					{
						w.done_ = true;
						pending_.Remove(w);
					}
		}

		internal static void ResetAll()
		{
			lock (pending_)
			{
				foreach (var w in pending_) w.Dispose();
				pending_.Clear();
			}
		}
	}

	/// Form fields for a WWW post, sent url-encoded.
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields_ = new List<KeyValuePair<string, string>>();

		public void AddField(string field_name, string value) { fields_.Add(new KeyValuePair<string, string>(field_name, value ?? "")); }
		public void AddField(string field_name, int i) { AddField(field_name, i.ToString()); }

		internal Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		internal byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var f in fields_)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
