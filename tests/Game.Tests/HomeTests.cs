/*
 * Drives the main page through the shared server and checks three things: what the screen shows,
 * which requests are sent and how PlayerData changes. Before logging in, a test may swap the
 * server's reply file for a command through Reply or ReplyEdited. The old text is kept in
 * _replaced and written back when the test is disposed. Requests are read from the fixture's
 * shared log, counted only from the point this test's constructor saw. Screen text is pulled line
 * by line out of Host.Show's dump with Label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using EldaTor;
using UnityEngine;
using Xunit;

public class HomeTests : GameTest, IDisposable
{
	const string Hud = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_UserInfo(Clone)";
	const string Tabs = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Main_Bottom(Clone)/BtnGrp";
	const string Banner = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/MainPage_Top_Banner(Clone)";
	const string Entries = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/MainPage_Bottom(Clone)/BtnGrp";
	const string Lots = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/MainPage_Center_DrawLots(Clone)";
	const string MsgBox = "/MsgBox_Center_Main(Clone)/PopUp";
	const string List = "/MainViewUI_V(Clone)/$1_Anchor/$1_Offset";
	const string CatSay = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Main_Center_CatSay(Clone)";
	/// <summary>
	/// Swapped in for "already": 1 in reply 437 so that the draw is due and opens after login;
	/// DrawTakenTodayStaysClosed depends on the unedited file.
	/// </summary>
	const string DrawDue = "\"already\": 0";

	/// <summary>
	/// Maps a reply file path to its text before this test first changed it. Only the first change
	/// of a file is stored, so two edits of one command still restore the file as it was before the
	/// test.
	/// </summary>
	readonly Dictionary<string, string> _replaced = new Dictionary<string, string>();
	readonly int _firstRequest;

	public HomeTests(ServerFixture fixture) : base(fixture)
	{
		// The fixture's server and its request log last across all tests of the collection, so the
		// count at construction marks where this test's own requests begin.
		_firstRequest = Fixture.Server.Requests.Count;
	}

	/// A new player's quick login, then the main page's first requests.
	void Login()
	{
		QuickLogin();
		// One more second of game time lets the requests the main page sends on arrival get their
		// replies before the test looks.
		Host.Do("wait 1");
	}

	static string ReplyFile(int cmd) { return Path.Combine(AppContext.BaseDirectory, "replies", cmd + ".json"); }

	/// Answers a command with another reply file, for this test only.
	void Reply(int cmd, string json)
	{
		string file = ReplyFile(cmd);
		if (!_replaced.ContainsKey(file))
			_replaced[file] = File.ReadAllText(file);
		File.WriteAllText(file, json);
	}

	/// <summary>
	/// The Contains check fails the test when the text to replace is absent, since Replace would
	/// otherwise leave the reply unchanged without notice.
	/// </summary>
	void ReplyEdited(int cmd, string from, string to)
	{
		string json = File.ReadAllText(ReplyFile(cmd));
		Assert.Contains(from, json);
		Reply(cmd, json.Replace(from, to));
	}

	/// <summary>
	/// Re-implements IDisposable, so xUnit's Dispose call lands here. Reply files are restored
	/// first, then the base Dispose resets the engine host and deletes the prefs file.
	/// </summary>
	void IDisposable.Dispose()
	{
		foreach (KeyValuePair<string, string> r in _replaced)
			File.WriteAllText(r.Key, r.Value);
		Dispose();
	}

	List<JsonElement> Sent(int cmd)
	{
		// Keeps only requests logged after _firstRequest whose cmd matches; unlike the Sent in
		// MailAchievementSettingsTests, it does not look inside command 50 batches.
		return Fixture.Server.Requests.Skip(_firstRequest).Where(r => r.GetProperty("cmd").GetInt32() == cmd).ToList();
	}

	static string Label(string screen, string path)
	{
		// Matches a whole dump line of the form path "text". Multiline anchors ^ and $ at each
		// line, Singleline lets the lazy group run over newlines in a label, and the group stops
		// at the first quote that ends a line. For example, the line ending Name/Text "Tester"
		// yields Tester, and a path with no such line gives null.
		Match m = Regex.Match(screen, "^" + Regex.Escape(path) + " \"(.*?)\"$", RegexOptions.Multiline | RegexOptions.Singleline);
		return m.Success ? m.Groups[1].Value : null;
	}

	[Fact]
	public void MainPageShowsBannersAndHudWithEnergyTimer()
	{
		// Lowering energyNow from 110 to 100 leaves energy below its maximum of 110, so the HUD
		// shows a recovery countdown.
		ReplyEdited(101, "\"energyNow\": 110", "\"energyNow\": 100");
		QuickLogin();
		string screen = Screen;
		Assert.Contains(Banner + "/Banner/Picture [pic06]", screen);
		Assert.Equal("1/3", Label(screen, Banner + "/Label_Page/Text"));
		Assert.Equal("Tester", Label(screen, Hud + "/Name/Text"));
		Assert.Equal("1", Label(screen, Hud + "/Level/Text"));
		Assert.Equal("100", Label(screen, Hud + "/AP/Text_Ap_Amount"));
		Assert.Equal("110", Label(screen, Hud + "/AP/Text_Ap_Max"));
		Assert.Equal("5000", Label(screen, Hud + "/Gold/Text"));
		Assert.Equal("50", Label(screen, Hud + "/Ruby/Text"));
		Assert.Equal("300", Label(screen, Hud + "/Bean/Text"));
		string timer = Label(screen, Hud + "/AP/Text_Ap_Recover");
		// The countdown reads as minutes and seconds, no more than 3:59.
		Assert.Matches("^[0-3]:[0-5][0-9]$", timer);
		// Real time passes a second as well as game time, so the countdown text changes whichever
		// of the two clocks it reads.
		System.Threading.Thread.Sleep(1100);
		Host.Do("wait 1");
		Assert.NotEqual(timer, Label(Screen, Hud + "/AP/Text_Ap_Recover"));
	}

	[Fact]
	public void BannersTurnAndATapFollowsTheLinkOfTheOneShown()
	{
		QuickLogin();
		// After four seconds the banner has turned from the first of three (pic06) to the second
		// (pic04).
		Host.Do("wait 4");
		Assert.Contains(Banner + "/Banner/Picture [pic04]", Screen);
		Assert.Equal("2/3", Label(Screen, Banner + "/Label_Page/Text"));
		Host.Do("click " + Banner + "/Banner");
		// The tap sends exactly one command 342 request and moves to the shop.
		Assert.Single(Sent(342));
		Assert.Equal(eProcID.Shop, MainBaseBehaviour.procMgr.curProcID);
	}

	[Fact]
	public void TabsSwitchScreensAndTheCurrentTabReturnsToItsTop()
	{
		Login();
		Host.Do("click " + Tabs + "/12Main_Adventure_Item");
		Assert.Equal(eProcID.Map, MainBaseBehaviour.procMgr.curProcID);
		// Opening the first map entry goes a level down, where A_Item0 has a "name" label. Tapping
		// the current tab again brings back the top list, whose A_Item0 has a "Name" label.
		Host.Do("click " + List + "/A_Item0");
		Assert.Equal("Bakery Roof", Label(Screen, List + "/A_Item0/name"));
		Host.Do("click " + Tabs + "/12Main_Adventure_Item");
		Assert.Equal("Cat Town", Label(Screen, List + "/A_Item0/Name"));
		Host.Do("click " + Tabs + "/15Main_System_Item");
		Assert.Equal(eProcID.Config, MainBaseBehaviour.procMgr.curProcID);
		Host.Do("click " + Tabs + "/11Main_Page_Item");
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
	}

	[Fact]
	public void BackKeyStepsBackAndOnTheMainPageAsksToQuit()
	{
		Login();
		Host.Do("click " + Tabs + "/12Main_Adventure_Item");
		// The first Escape leaves the map for the main page without asking; the second, on the
		// main page, opens the quit box, and its Button1 confirms.
		Host.Do("key Escape");
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.False(UnityHost.QuitRequested);
		Host.Do("key Escape");
		Assert.Equal("Leave the game?", Label(Screen, MsgBox + "/Content"));
		Host.Do("click " + MsgBox + "/Button1");
		Assert.True(UnityHost.QuitRequested);
	}

	[Fact]
	public void EmptyMailShowsTheCatHintAndBadgesCountWhatWaits()
	{
		// An empty mail list in reply 417 removes the mail badge entirely, while the achievement
		// and friend badges keep the counts from the shared replies.
		Reply(417, "[{\"reply\": 418, \"status\": 0, \"list\": {}}]");
		Login();
		string screen = Screen;
		Assert.DoesNotContain(Entries + "/Btn_Mail/Badge/Num", screen);
		Assert.Equal("2", Label(screen, Entries + "/Btn_Achievement/Badge/Num"));
		Assert.Equal("3", Label(screen, Entries + "/Btn_Friend/Badge/Num"));
		// The cat's hint is absent on the main page and shows only once the empty mail screen
		// opens.
		Assert.Null(Label(screen, CatSay + "/ChatFrame/Text"));
		Host.Do("click " + Entries + "/Btn_Mail");
		Assert.Equal(eProcID.MailSys, MainBaseBehaviour.procMgr.curProcID);
		Assert.Equal(DefConst.DefString.CatSay_NoMail, Label(Screen, CatSay + "/ChatFrame/Text"));
	}

	[Fact]
	public void DueDrawOpensAndThePickedSlotGrantsItsReward()
	{
		ReplyEdited(437, "\"already\": 1", DrawDue);
		Login();
		Assert.Equal("Draw a lot", Label(Screen, Lots + "/Title/Text"));
		Host.Do("click " + Lots + "/LotsGrp/Lots3");
		// Picking the fourth slot sends id 3, and its 30 beans raise the 300 from login to 330, in
		// PlayerData and in the HUD.
		Assert.Equal(3, Sent(439).Single().GetProperty("data").GetProperty("id").GetInt32());
		Assert.Equal(330, PlayerData.instance.bean);
		string screen = Screen;
		Assert.Equal("330", Label(screen, Hud + "/Bean/Text"));
		Assert.Equal("x30", Label(screen, Lots + "/LotsGrp/Lots3/Reward/Amount"));
		Assert.StartsWith("Beans * 30", Label(screen, MsgBox + "/Content"));
		Assert.False(PlayerData.instance.bShowDrawLosts);
	}

	[Fact]
	public void DrawTakenTodayStaysClosed()
	{
		Login();
		Assert.Null(Label(Screen, Lots + "/Title/Text"));
		Assert.False(PlayerData.instance.bShowDrawLosts);
	}

	[Fact]
	public void RewardSentByMailIsNotAddedHere()
	{
		ReplyEdited(437, "\"already\": 1", DrawDue);
		// With systemSend set to 1 the reward goes to mail: beans stay at 300 and the message ends
		// with a line saying so.
		ReplyEdited(439, "\"systemSend\": 0", "\"systemSend\": 1");
		Login();
		Host.Do("click " + Lots + "/LotsGrp/Lots0");
		Assert.Equal(300, PlayerData.instance.bean);
		Assert.EndsWith("\n" + DefConst.DefString.HasMovedToMail, Label(Screen, MsgBox + "/Content"));
	}

	[Fact]
	public void FailedPickLeavesTheDrawClosableAndTheTabsWorkAgain()
	{
		ReplyEdited(437, "\"already\": 1", DrawDue);
		// A reply with a non-zero status and no result makes the pick fail, and the status number
		// ends the error message.
		Reply(439, "[{\"reply\": 440, \"status\": 439001}]");
		Login();
		Host.Do("click " + Lots + "/LotsGrp/Lots1");
		Assert.EndsWith("439001", Label(Screen, MsgBox + "/Content"));
		Host.Do("click " + MsgBox + "/Button1");
		// Closing the failed draw must hand the tabs back. Returning to the main page opens the
		// draw again, since reply 437 still marks it due.
		Host.Do("click " + Lots + "/CloseBtn");
		Assert.Null(Label(Screen, Lots + "/Title/Text"));
		Host.Do("click " + Tabs + "/15Main_System_Item");
		Assert.Equal(eProcID.Config, MainBaseBehaviour.procMgr.curProcID);
		Host.Do("click " + Tabs + "/11Main_Page_Item");
		Assert.Equal("Draw a lot", Label(Screen, Lots + "/Title/Text"));
	}

	[Fact]
	public void DailyRecordIsSentOnceWhenDueAndCountsTheLoginAchievement()
	{
		// Adds achievement 6 with a count of 2 next to achievement 5 in reply 427, so the effect
		// of the command 447 reply on it can be read.
		ReplyEdited(427, "\"5\": {\"value\": 0, \"got\": 0}", "\"5\": {\"value\": 0, \"got\": 0}, \"6\": {\"value\": 2, \"got\": 0}");
		Login();
		Host.Do("wait 3");
		Assert.Single(Sent(447));
		// The login counts once, so 2 becomes 3. The next due time lies over 23 hours away, so it
		// is not sent again in this run.
		Assert.Equal(3, PlayerData.instance.achievementMgr.GetAchievementCommon(6).currCount);
		Assert.True(PlayerData.instance.nextUpdateDailyRecordRequestTime > DateTime.Now.AddHours(23));
	}

	[Fact]
	public void DailyRecordOfTheSameDayCountsNothing()
	{
		ReplyEdited(427, "\"5\": {\"value\": 0, \"got\": 0}", "\"5\": {\"value\": 0, \"got\": 0}, \"6\": {\"value\": 2, \"got\": 0}");
		// With afterToday set to 0 the request is still sent once, but the achievement stays at 2.
		ReplyEdited(447, "\"afterToday\": 1", "\"afterToday\": 0");
		Login();
		Assert.Single(Sent(447));
		Assert.Equal(2, PlayerData.instance.achievementMgr.GetAchievementCommon(6).currCount);
	}

	[Fact]
	public void PushedPlayerMoneyAndCardUpdatesChangePlayerDataAndHud()
	{
		// Command 447's reply becomes a list: its own answer (reply 448) followed by messages 458,
		// 459 and 457 in the same response. Their effects are read back as AP 60, level 3, gold
		// 7000 and a new card, uid 90, at level 7.
		Reply(447, "[{\"reply\": 448, \"status\": 0, \"countdown\": 86400, \"afterToday\": 1},"
			+ "{\"reply\": 458, \"0\": 2, \"1\": 60}, {\"reply\": 458, \"0\": 4, \"1\": 3},"
			+ "{\"reply\": 459, \"params\": 7000},"
			+ "{\"reply\": 457, \"0\": 0, \"1\": 90, \"2\": " + Card(90, 4, 7) + "}]");
		Login();
		string screen = Screen;
		Assert.Equal("60", Label(screen, Hud + "/AP/Text_Ap_Amount"));
		Assert.Matches("^[0-3]:[0-5][0-9]$", Label(screen, Hud + "/AP/Text_Ap_Recover"));
		Assert.Equal("3", Label(screen, Hud + "/Level/Text"));
		Assert.Equal("7000", Label(screen, Hud + "/Gold/Text"));
		Assert.Equal(7000, PlayerData.instance.gold);
		// The six cards from login plus card 90 make seven.
		Assert.Equal(7, PlayerData.instance.pcMgr.GetPCCount());
		Assert.Equal(7, PlayerData.instance.pcMgr.GetPC(90).level);
	}

	[Fact]
	public void PushedCardUpdatesChangeAndRemoveHeldCards()
	{
		// The first 457 entry carries a card body for uid 2 at level 9 and replaces that card. The
		// second names uid 1 with no body and removes it, so six cards become five.
		Reply(447, "[{\"reply\": 448, \"status\": 0, \"countdown\": 86400, \"afterToday\": 1},"
			+ "{\"reply\": 457, \"0\": 2, \"1\": 2, \"2\": " + Card(2, 2, 9) + "},"
			+ "{\"reply\": 457, \"0\": 1, \"1\": 1}]");
		Login();
		Assert.Equal(5, PlayerData.instance.pcMgr.GetPCCount());
		Assert.Null(PlayerData.instance.pcMgr.GetPC(1));
		Assert.Equal(9, PlayerData.instance.pcMgr.GetPC(2).level);
	}

	/// <summary>
	/// Builds one card object with every field as a JSON string; only uid, cardId and level vary.
	/// </summary>
	static string Card(int uid, int cardId, int level)
	{
		return "{\"uid\": \"" + uid + "\", \"cardId\": \"" + cardId + "\", \"originalRarity\": \"3\", \"nowRarity\": \"3\", \"level\": \"" + level
			+ "\", \"exp\": \"0\", \"hp\": \"400\", \"attack\": \"120\", \"isLock\": \"0\", \"isInUse\": \"0\", \"extraHp\": \"0\", \"extraAt\": \"0\","
			+ " \"skill2Id\": \"0\", \"skill2Level\": \"0\", \"weaponId\": \"0\", \"armorId\": \"0\", \"accessoryId\": \"0\"}";
	}

	[Fact]
	public void FirstErrorTheClientLogsIsSentToTheServerOnce()
	{
		// A failing status in reply 448 makes the client log an error, which is sent as command 30
		// carrying its text and log type.
		Reply(447, "[{\"reply\": 448, \"status\": 447001}]");
		Login();
		JsonElement log = Sent(30).Single().GetProperty("data");
		Assert.Equal("UpdateDailyRewardError", log.GetProperty("l2s_log").GetString());
		Assert.Equal((int)LogType.Error, log.GetProperty("l2s_type").GetInt32());
		Assert.EndsWith("447001", Label(Screen, MsgBox + "/Content"));
		// An error logged later adds no request, so only the first one is sent.
		Debug.LogError("a second error");
		Host.Do("wait 1");
		Assert.Single(Sent(30));
	}
}
