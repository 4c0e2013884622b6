using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using EldaTor;
using UnityEngine;
using Xunit;

public class DeveloperTests : GameTest
{
	const string ConsoleInput = "/_GameEntry/DebugConsoleInput";
	const string DevButton = Title + "/DevBtn";
	const string Center = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center";
	const string AdventureTab = Center + "/Main_Bottom(Clone)/BtnGrp/12Main_Adventure_Item";
	const string List = "/MainViewUI_V(Clone)/$1_Anchor/$1_Offset";
	const string FightButton = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/TeamDeploy_Bottom_FightBtn(Clone)/Btn_Fight";
	const string TopRight = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-TopRight/Fight_TopRightPanel(Clone)";
	const string TestButton = TopRight + "/TestButton";
	const string TestPanel = TopRight + "/TestCtrlPanel";
	const string Challengers = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-TopLeft/Fight_TopLeftPanel(Clone)/TopFightPanel_0";
	const string Defenders = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-BottomRight/Fight_BottomRightPanel(Clone)/BottomFightPanel_0";

	int _firstRequest;

	public DeveloperTests(ServerFixture fixture) : base(fixture) { }

	List<JsonElement> Sent(int cmd)
	{
		return Fixture.Server.Requests.Skip(_firstRequest)
			.Where(r => r.GetProperty("cmd").GetInt32() == cmd)
			.Select(r => r.GetProperty("data")).ToList();
	}

	/// A line typed in the debug console and sent with Return.
	void Console(string line)
	{
		Assert.Equal(string.Empty, Host.Do("type " + ConsoleInput + " " + line));
		Host.Do("key Return");
	}

	/// From the main page: the Bakery Roof without a helper, into the fight.
	void StartFight()
	{
		Tap(AdventureTab);
		Tap(List + "/A_Item0");
		Tap(List + "/A_Item0");
		Tap(List + "/A_Item8");
		Tap(FightButton);
	}

	void DoubleTap(string path)
	{
		Assert.Equal(string.Empty, Host.Do("dclick " + path));
	}

	/// Taps Play and runs the fight, gathering where each skill effect and damage number showed.
	HashSet<string> PlayEffect(string skill)
	{
		Assert.Equal(string.Empty, Host.Do("type " + TestPanel + "/BtnPlay_InputText " + skill));
		HashSet<string> effects = new HashSet<string>();
		UICamera.Notify(GameObject.Find(TestPanel + "/BtnPlay_FtArea"), "OnClick", null);
		for (int f = 0; f < 300; f++)
		{
			Host.Frames(1);
			foreach (Transform t in Object.FindObjectsOfType<Transform>())
				if (t.name.StartsWith("FX_Skill") || t.name.StartsWith("BloodNumber")) effects.Add(Host.PathOf(t));
		}
		return effects;
	}

	[Fact]
	public void ConsoleSendsGmInstructionsAndShowdevShowsTheDevButtonAfterRestart()
	{
		StartToTitle();
		_firstRequest = Fixture.Server.Requests.Count;
		Host.Do("key Tab");
		Console("addgold 1000");
		Assert.Equal("addgold 1000", Sent(54).Single().GetProperty("cmdstr").GetString());

		Console("showdev");
		Assert.Single(Sent(54));
		Assert.Equal("1", PlayerPrefs.GetString("_dev/showDevBtn"));
		// The flag is read when the title page opens.
		Assert.DoesNotContain(DevButton, Screen);

		UnityHost.Reset();
		StartToTitle();
		Assert.Contains(DevButton + "/Text \"Dev\"", Screen);
		Tap(DevButton);
		Assert.Equal(eProcID.ServerList, MainBaseBehaviour.procMgr.curProcID);
	}

	[Fact]
	public void ConsoleKeepsShowMemLocalAndHidedevHidesTheButton()
	{
		StartToTitle();
		_firstRequest = Fixture.Server.Requests.Count;
		Host.Do("key Tab");
		Console("showMem");
		Console("showdev");
		Console("hidedev");
		Assert.Empty(Sent(54));
		Assert.Equal("0", PlayerPrefs.GetString("_dev/showDevBtn"));

		UnityHost.Reset();
		StartToTitle();
		Assert.DoesNotContain(DevButton, Screen);
	}

	[Fact]
	public void LoginCommandsLogInFromTheTitleAndClearhaidForgetsTheAccount()
	{
		StartToTitle();
		_firstRequest = Fixture.Server.Requests.Count;
		Host.Do("key Tab");
		// With no account saved there is nothing to log in with.
		Console("loginfb");
		Assert.Empty(Fixture.Server.Requests.Skip(_firstRequest));

		Console("login");
		Assert.Single(Sent(40));
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.True(LoginManager.HasInfoForLogin());
		Assert.Equal("Tester", PlayerPrefs.GetString("_dev/nickName"));
		Console("loginfb");
		Assert.Equal(2, Sent(40).Count);

		Console("clearhaid");
		Assert.False(LoginManager.HasInfoForLogin());
		Assert.False(PlayerPrefs.HasKey("_dev/nickName"));
		Console("loginfb");
		Assert.Equal(2, Sent(40).Count);
	}

	[Fact]
	public void EffectTestPanelPlaysTheChosenSkillOnTheFightScreen()
	{
		QuickLogin();
		Host.Do("key Tab");
		Console("showdev");
		_firstRequest = Fixture.Server.Requests.Count;
		StartFight();
		// The fight fetched its effects from the patch host: each bundle gave its blank placeholder.
		Assert.All(new[] { "FX_Skill_Cast", "FX_Skill_Ball", "FX_Skill_Hit" }, fx => Assert.Equal(fx, EffectObjectPoolMgr.instance.GetObject(fx).name));
		Assert.Null(GameObject.Find(TestPanel));
		DoubleTap(TestButton);
		Assert.NotNull(GameObject.Find(TestPanel + "/BtnStop_FtArea"));
		Assert.Null(GameObject.Find(TestPanel + "/BtnPlay_FtArea"));

		// Stop ends the fight where it is: no next wave is asked for, and Play comes up.
		int scripts = Sent(303).Count;
		Tap(TestPanel + "/BtnStop_FtArea");
		Host.Do("wait 5");
		Assert.Equal(scripts, Sent(303).Count);
		Assert.False(Main.Instance.fightMgr.RetrunFighting());
		Assert.Null(GameObject.Find(TestPanel + "/BtnStop_FtArea"));

		// Fireball: cast on the first attacker, the ball, the hit and the damage on the first enemy
		// only, who falls.
		Assert.DoesNotContain(Defenders + "/tag_1/Animation/Tomb", Screen);
		HashSet<string> effects = PlayEffect("3");
		Assert.Equal(new HashSet<string> {
			Challengers + "/tag_1/FX_Skill_Cast(Clone)",
			Defenders + "/tag_1/BloodNumberBounceExampleObject(Clone)",
			Defenders + "/tag_1/FX_Skill_Ball(Clone)",
			Defenders + "/tag_1/FX_Skill_Hit(Clone)" }, effects);
		Assert.Contains(Defenders + "/tag_1/Animation/Tomb", Screen);
		// The panel comes back for the next one.
		Assert.Contains(TestPanel + "/BtnPlay_InputText/Label \"3\"", Screen);
		Assert.Equal(scripts, Sent(303).Count);

		// The tutorial buttons set up their scripted fights: the first one's line-up is all of one
		// cat and it pauses on three dialogs, each gone on from with a tap; the uniting one's is of
		// six and plays its combination. All they read is in the tables: no error log is sent.
		int errorLogs = Sent(30).Count;
		Tap(TestPanel + "/BtnEducation_FtArea");
		Assert.Contains(Defenders + "/tag_2/Animation/Card [c001a]", Screen);
		const string Dialog = "/MsgBox_Center_Main(Clone)/Dialog_MsgBoxCenter(Clone)/DialogGroup/Content ";
		List<string> lines = new List<string>();
		for (int i = 0; i < 100 && Main.Instance.fightMgr.RetrunFighting(); i++)
		{
			string line = Screen.Split('\n').FirstOrDefault(l => l.StartsWith(Dialog));
			if (line != null && Host.Do("click /MsgBox_Center_Main(Clone)/FullScreenReceiver") == string.Empty)
				lines.Add(line.Substring(Dialog.Length));
			else
				Host.Do("wait 1");
		}
		Assert.Equal(new[] { "\"The enemy cats fight back. Keep an eye on your cats' HP!\"",
			"\"Each of your cats takes its turn to attack.\"", "\"Well done! Beat every enemy to win the battle.\"" }, lines);
		Tap(TestPanel + "/BtnUnite_FtArea");
		Assert.Contains(Defenders + "/tag_2/Animation/Card [c005a]", Screen);
		Assert.Contains("/Fight_UniteName/NameImage [unite_61]", Screen);
		WaitFor(() => !Main.Instance.fightMgr.RetrunFighting());
		Assert.Equal(errorLogs, Sent(30).Count);
	}

	[Fact]
	public void EffectTestPanelNeedsTheDevFlagSkipsUnknownSkillsAndGustHitsEveryEnemy()
	{
		QuickLogin();
		StartFight();
		DoubleTap(TestButton);
		Assert.Null(GameObject.Find(TestPanel));

		PlayerPrefs.SetString("_dev/showDevBtn", "1");
		DoubleTap(TestButton);
		Tap(TestPanel + "/BtnStop_FtArea");
		Host.Do("wait 5");
		// No such skill: nothing plays and the panel closes.
		Assert.Empty(PlayEffect("99"));
		Assert.False(Main.Instance.fightMgr.RetrunFighting());
		Assert.Null(GameObject.Find(TestPanel));

		DoubleTap(TestButton);
		HashSet<string> effects = PlayEffect("4");
		for (int tag = 1; tag <= 5; tag++)
		{
			Assert.Contains(Defenders + "/tag_" + tag + "/FX_Skill_Hit(Clone)", effects);
			Assert.Contains(Defenders + "/tag_" + tag + "/BloodNumberBounceExampleObject(Clone)", effects);
		}
	}
}
