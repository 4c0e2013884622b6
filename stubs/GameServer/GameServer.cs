// Stand-in for the game's server: not a rebuilt server and no game rules. It listens on 127.0.0.1 and
// answers each command with the reply file of that command number, replies/<command>.json, a JSON
// array of reply objects. A value written "$name" in a reply file takes the request's own data.name.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		readonly HttpListener _listener = new HttpListener();
		readonly string _replyDir;
		Thread _thread;

		/// <summary>The requests received so far, for a test to look at.</summary>
		public readonly System.Collections.Concurrent.ConcurrentQueue<JsonElement> Requests = new System.Collections.Concurrent.ConcurrentQueue<JsonElement>();

		public Server(int port, string replyDir = null)
		{
			_replyDir = replyDir ?? Path.Combine(AppContext.BaseDirectory, "replies");
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			_listener.Start();
			_thread = new Thread(Serve) { IsBackground = true };
			_thread.Start();
		}

		void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = _listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(ctx); }
				catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); ctx.Response.StatusCode = 500; }
				ctx.Response.Close();
			}
		}

		void Answer(HttpListenerContext ctx)
		{
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			using JsonDocument request = JsonDocument.Parse(body);
			JsonElement root = request.RootElement.Clone();
			Requests.Enqueue(root);
			int cmd = root.GetProperty("cmd").GetInt32();
			string file = Path.Combine(_replyDir, cmd + ".json");
			if (!File.Exists(file))
			{
				Console.Error.WriteLine("GameServer: no reply file for command " + cmd);
				ctx.Response.StatusCode = 404;
				return;
			}
			JsonElement data = root.TryGetProperty("data", out JsonElement d) ? d : default;
			string answer = Regex.Replace(File.ReadAllText(file), "\"\\$(\\w+)\"", m =>
				data.ValueKind == JsonValueKind.Object && data.TryGetProperty(m.Groups[1].Value, out JsonElement v) ? v.GetRawText() : m.Value);
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		public void Dispose()
		{
			_listener.Close();
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
			using Server server = new Server(port);
			server.Start();
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
