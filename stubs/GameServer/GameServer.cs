// Stand-in for the game's server: not a rebuilt server and no game rules. It listens on 127.0.0.1 and
// answers each command with the reply file of that command number, replies/<command>.json, a JSON
// array of reply objects. A value written "$name" in a reply file takes the request's own data.name
// ("$a.b" takes data.a.b; "${name}" takes it as a string), and a reply object naming a "$name" that the
// request lacks is left out. Where replies/<command>.<n>.json exists, it answers the n-th request of that
// command in a row (no other answered command between; a request with no reply, such as an error log,
// does not count); where replies/<command>.<key>-<value>.json exists, it
// answers the requests whose data.key is that value. A batch (command 50) is answered with the answers of
// the commands it holds, in order. A GET for a file under /patch/ (the patch host's asset bundles) is
// answered with an empty file.
using System;
using System.Collections.Generic;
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

		const int BatchCommand = 50;
		int _lastCmd, _inARow;

		void Answer(HttpListenerContext ctx)
		{
			if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url.AbsolutePath.StartsWith("/patch/"))
				return;
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			using JsonDocument request = JsonDocument.Parse(body);
			JsonElement root = request.RootElement.Clone();
			Requests.Enqueue(root);
			int cmd = root.GetProperty("cmd").GetInt32();
			JsonElement data = root.TryGetProperty("data", out JsonElement d) ? d : default;
			List<string> answers = new List<string>();
			if (cmd == BatchCommand)
			{
				foreach (JsonProperty inner in data.EnumerateObject())
					answers.Add(ReplyOf(inner.Value.GetProperty("cmd").GetInt32(), inner.Value.TryGetProperty("data", out JsonElement id) ? id : default));
			}
			else
			{
				answers.Add(ReplyOf(cmd, data));
			}
			if (answers.Contains(null))
			{
				ctx.Response.StatusCode = 404;
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes("[" + string.Join(",", answers.FindAll(a => a.Length > 0)) + "]");
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		/// The reply objects for one command, without the array's brackets; null when it has no reply file.
		string ReplyOf(int cmd, JsonElement data)
		{
			int inARow = cmd == _lastCmd ? _inARow + 1 : 1;
			string file = Path.Combine(_replyDir, cmd + "." + inARow + ".json");
			if (inARow == 1 || !File.Exists(file))
				file = Path.Combine(_replyDir, cmd + ".json");
			if (data.ValueKind == JsonValueKind.Object)
			{
				foreach (JsonProperty p in data.EnumerateObject())
				{
					string byValue = Path.Combine(_replyDir, cmd + "." + p.Name + "-" + p.Value.ToString() + ".json");
					if (p.Value.ValueKind != JsonValueKind.Object && p.Value.ValueKind != JsonValueKind.Array && File.Exists(byValue))
						file = byValue;
				}
			}
			if (!File.Exists(file))
			{
				Console.Error.WriteLine("GameServer: no reply file for command " + cmd);
				return null;
			}
			List<string> objects = new List<string>();
			using (JsonDocument reply = JsonDocument.Parse(File.ReadAllText(file)))
				foreach (JsonElement o in reply.RootElement.EnumerateArray())
				{
					bool lacks = false;
					string text = Regex.Replace(o.GetRawText(), "\"\\$(\\{?)([\\w.]+)\\}?\"", m =>
					{
						string v = Lookup(data, m.Groups[2].Value);
						lacks |= v == null;
						return v == null || m.Groups[1].Length == 0 || v.StartsWith("\"") ? v : "\"" + v + "\"";
					});
					if (!lacks)
						objects.Add(text);
				}
			string answer = string.Join(",", objects);
			if (answer.Length > 0)
			{
				_inARow = inARow;
				_lastCmd = cmd;
			}
			return answer;
		}

		static string Lookup(JsonElement data, string path)
		{
			foreach (string key in path.Split('.'))
			{
				if (data.ValueKind != JsonValueKind.Object || !data.TryGetProperty(key, out data))
					return null;
			}
			return data.GetRawText();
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
