using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// One server stand-in for all game tests; the engine is one per process, so they run one at a time.
public class ServerFixture : IDisposable
{
	public const int Port = 18080;
	public readonly GameServer.Server Server = new GameServer.Server(Port);

	public ServerFixture() { Server.Start(); }

	public void Dispose() { Server.Dispose(); }
}

/// A second server stand-in on a port of its own, answering with the shared replies except those
/// given; it can be stopped and started again on the same port.
public class OwnServer : IDisposable
{
	readonly string _dir = Path.Combine(Path.GetTempPath(), "game-replies-" + Guid.NewGuid().ToString("N"));
	readonly int _port;
	public GameServer.Server Server;
	public string Url { get { return "http://127.0.0.1:" + _port + "/"; } }

	public OwnServer(params (int cmd, string json)[] replies)
	{
		Directory.CreateDirectory(_dir);
		foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "replies")))
			File.Copy(f, Path.Combine(_dir, Path.GetFileName(f)));
		foreach (var r in replies)
			File.WriteAllText(Path.Combine(_dir, r.cmd + ".json"), r.json);
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		_port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Start();
	}

	public void Start()
	{
		Server = new GameServer.Server(_port, _dir);
		Server.Start();
	}

	public void Stop() { Server.Dispose(); }

	public virtual void Dispose()
	{
		Server.Dispose();
		Directory.Delete(_dir, true);
	}
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture> { }

[Collection("game")]
public abstract class GameTest : IDisposable
{
	public const string Title = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/TitlePage_Center_Main(Clone)";
	protected readonly ServerFixture Fixture;
	protected readonly Host Host = new Host();
	readonly string _prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest(ServerFixture fixture)
	{
		Fixture = fixture;
		UnityHost.PlayerPrefsPath = _prefs;
		// Each test is a new run of the app on a new device: the game's own state starts anew.
		foreach (Type single in new[] { typeof(PlayerData), typeof(GlobalData), typeof(GameTime), typeof(EldaTor.AudioMgr) })
			single.GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	/// Starts the game and waits on the title page.
	protected void StartToTitle()
	{
		Host.Start();
		Host.Do("wait 5");
	}

	/// A new player's quick login, from the start to the main page.
	protected void QuickLogin()
	{
		StartToTitle();
		Host.Do("click " + Title + "/Main_Page");
		Host.Do("click " + Title + "/Popup/BtnArea/LoginTypeOption0");
	}

	protected string Screen { get { return Host.Show(); } }

	/// A tap that must reach its object.
	protected void Tap(string path)
	{
		Assert.Equal(string.Empty, Host.Do("click " + path));
	}

	/// Runs game time, a second at a time, until done (two minutes at most).
	protected void WaitFor(Func<bool> done)
	{
		for (int i = 0; i < 120 && !done(); i++)
			Host.Do("wait 1");
		Assert.True(done());
	}

	public void Dispose()
	{
		UnityHost.Reset();
		File.Delete(_prefs);
	}
}
