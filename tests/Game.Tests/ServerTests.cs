using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using EldaTor;
using LitJson;
using Xunit;

public class ServerTests : GameTest
{
	public ServerTests(ServerFixture fixture) : base(fixture) { }

	/// Each command of the server stand-in is sent, and each reply of its answer is parsed by its reply class.
	[Fact]
	public void EveryCommandIsAnsweredWithRepliesTheirClassesParse()
	{
		QuickLogin();
		// what the requests name: an inviter, the upgraded card and its material, a stage, an item
		const string data = "{\"session\": \"tester01\", \"playerId\": \"100021\", \"cards\": {\"0\": 1, \"1\": 6}, \"subZone\": 1, "
			+ "\"eventSubZoneId\": 101, \"itemId\": 401, \"itemAmount\": 1, \"protocol\": 1}";
		List<string> faults = new List<string>();
		using HttpClient http = new HttpClient();
		foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "replies"), "*.json"))
		{
			Match command = Regex.Match(Path.GetFileName(file), "^(\\d+)\\.json$");
			if (!command.Success) continue;
			string request = "{\"cmd\": " + command.Groups[1].Value + ", \"session\": \"tester01\", \"passkey\": 0, \"data\": " + data + "}";
			string answer = http.PostAsync("http://127.0.0.1:" + ServerFixture.Port + "/", new StringContent(request, Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result;
			JsonData replies = JsonMapper.ToObject(answer);
			for (int i = 0; i < replies.Count; i++)
			{
				try
				{
					NetReplyCollect.GetReplySubject((int)replies[i]["reply"]).OnNetReply(replies[i]);
				}
				catch (System.Exception e)
				{
					faults.Add("command " + command.Groups[1].Value + ", reply " + (int)replies[i]["reply"] + ": " + e.Message);
				}
			}
			Host.Frames(1);
		}
		Assert.True(faults.Count == 0, string.Join("\n", faults));
	}
}
