// Stand-in for the Unity engine (UnityEngine): WWW doing real HTTP in the background through one HttpClient.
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
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		internal static int pending;

		readonly string requestUrl;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] body = new byte[0];
		string failure;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			requestUrl = url;
			HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			string contentType = "application/x-www-form-urlencoded";
			if (postData != null) req.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers) {
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
					else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			if (req.Content != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
			Interlocked.Increment(ref pending);
			Task.Run(() => Send(req));
		}

		async Task Send(HttpRequestMessage req) {
			try {
				using (HttpResponseMessage resp = await client.SendAsync(req, cancel.Token)) {
					body = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode) failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) {
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally {
				req.Dispose();
				done = true;
				Interlocked.Decrement(ref pending);
			}
		}

		public string url { get { return requestUrl; } }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress is 0 until the request ends and then 1, with no values in between, unlike
		/// Unity's WWW, which reports partial download progress.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? body : new byte[0]; } }
		public string text {
			get {
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		/// Bundles are not built for the stand-in: a fetched file is a blank placeholder bundle.
		public AssetBundle assetBundle { get { return done && failure == null ? new AssetBundle() : null; } }
		public void Dispose() { if (!done) cancel.Cancel(); }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
