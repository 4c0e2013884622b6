/*
 * Drives the client through the events tab, an event's stages, an event fight and its result, the
 * ranking board and the ranking bonus, against the fixture server, which answers each command from
 * a JSON file under "replies" beside the test binary. Answer and ReplyOverride swap such a file's
 * text for a test and write the saved text back on dispose, so an override lasts only as long as
 * its using block. Sent counts a command over the server's whole request log, so tests take a
 * count first and compare against before + 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using EldaTor;
using Xunit;

public class EventTests : GameTest
{
	const string Tab = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Main_Bottom(Clone)/BtnGrp/";
	const string Bar = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_Title(Clone)/TitleObj/";
	const string List = "/MainViewUI_V(Clone)/$1_Anchor/$1_Offset/";
	const string Tip = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/Activity_Bottom_AmountPanel(Clone)/Label_Tip/";
	const string Fight = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/TeamDeploy_Bottom_FightBtn(Clone)/Btn_Fight";
	const string Settlement = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Fight_CenterPanel(Clone)/FightSettlement";

	public EventTests(ServerFixture fixture) : base(fixture) { }

	/// <summary>
	/// Counts every logged request of the command, those from earlier tests included; only a
	/// difference between two counts says what one action sent.
	/// </summary>
	int Sent(int cmd)
	{
		return Fixture.Server.Requests.Count(r => r.GetProperty("cmd").GetInt32() == cmd);
	}

	/// Answers a command with other replies until the returned object is disposed.
	static IDisposable Answer(int cmd, string replies)
	{
		// The file is named after the command, e.g. 409 gives replies/409.json; the server reads
		// it when that command arrives, so the override must be in place before the request goes.
		return new ReplyOverride(Path.Combine(AppContext.BaseDirectory, "replies", cmd + ".json"), replies);
	}

	sealed class ReplyOverride : IDisposable
	{
		readonly string _path, _saved;
		/// <summary>
		/// The old text is read before the new one is written, and the using statement calls
		/// Dispose even when the block throws, so a failed test still leaves the original reply
		/// behind.
		/// </summary>
		public ReplyOverride(string path, string replies) { _path = path; _saved = File.ReadAllText(path); File.WriteAllText(path, replies); }
		public void Dispose() { File.WriteAllText(_path, _saved); }
	}

	/// From the start to the event list, then into the first event's stages.
	void OpenEventStages()
	{
		QuickLogin();
		Host.Do("click " + Tab + "13Main_Activity_Item");
		Host.Do("click " + List + "A_Item0");
	}

	/// The first stage with the first helper, fought until its result may be left.
	void FightFirstStage()
	{
		OpenEventStages();
		// The stage list puts the newest stage first, so A_Item1 is Cup Round 1 here; the next
		// A_Item0 is the first helper, and Fight sends the enter request.
		Host.Do("click " + List + "A_Item1");
		Host.Do("click " + List + "A_Item0");
		Host.Do("click " + Fight);
		WaitFor(() => Main.Instance.fightMgr.settlementDisplay.CanDoNextStep);
	}

	/// One tap on the result, once it may go on.
	void NextStep()
	{
		// Accepting the Activity screen too keeps the wait from running to its limit when the last
		// tap has already left the fight.
		WaitFor(() => Main.Instance.fightMgr.settlementDisplay.CanDoNextStep || MainBaseBehaviour.procMgr.curProcID == eProcID.Activity);
		Host.Do("click " + Settlement);
	}

	/// Taps through the result until the fight is left.
	void TapThroughSettlement()
	{
		// At most ten taps: a result that never returns to the events screen ends the loop, and
		// the caller's check of curProcID then fails instead of hanging.
		for (int i = 0; i < 10 && MainBaseBehaviour.procMgr.curProcID != eProcID.Activity; i++)
			NextStep();
	}

	[Fact]
	public void EventStageGoesThroughHelperTeamFightAndResultBackToItsStages()
	{
		FightFirstStage();
		System.Text.Json.JsonElement enter = Fixture.Server.Requests.Last(r => r.GetProperty("cmd").GetInt32() == 335).GetProperty("data");
		Assert.Equal(1, enter.GetProperty("eventId").GetInt32());
		Assert.Equal(101, enter.GetProperty("eventSubZoneId").GetInt32());
		Assert.Equal(GlobalData.instance.battleHelperUID, enter.GetProperty("helpPlayerId").GetString());
		// The enter request (335) carries the chosen stage 101 and helper; the fight script
		// request (303) names the same sub zone.
		Assert.Equal(2, enter.GetProperty("eventType").GetInt32());
		Assert.Equal(101, Fixture.Server.Requests.Last(r => r.GetProperty("cmd").GetInt32() == 303).GetProperty("data").GetProperty("subZone").GetInt32());
		Assert.Contains(Settlement + "/Title \"Battle Results\"", Screen);

		TapThroughSettlement();
		Assert.Equal(eProcID.Activity, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(List + "A_Item1/name \"Cup Round 1\"", Screen);
		// On the list again, the cleared stage leads to the helper choice.
		Host.Do("click " + List + "A_Item1");
		Assert.Equal(eProcID.Friend, MainBaseBehaviour.procMgr.curProcID);
	}

	[Fact]
	public void RankingEventResultShowsPointsAndGrantsItsBonus()
	{
		// 303.2.json is a reply file for a later 303 request; its 305 entry is turned into a
		// ranking result before the fight starts.
		string file = Path.Combine(AppContext.BaseDirectory, "replies", "303.2.json");
		JsonArray answer = JsonNode.Parse(File.ReadAllText(file)).AsArray();
		JsonNode result = answer.First(r => (int)r["reply"] == 305);
		result["battleType"] = 4;
		result["eventRankTotalScore"] = 1500;
		result["isCreateEventRankBonus"] = 1;
		result["eventRankBonusPercent"] = 15;
		// A countdown of 600 seconds is what the result shows as "the next 10 minutes".
		result["eventRankBonusCountdown"] = 600;
		result["eventRankBonusTotalCountdown"] = 600;
		// The override covers only the fight, so the file is restored before the result is tapped
		// through.
		using (new ReplyOverride(file, answer.ToJsonString()))
			FightFirstStage();
		Assert.Contains(Settlement + "/Title \"Ranking event\"", Screen);
		Assert.Contains(Settlement + "/Rank/BonusInfo/BonusPercent \"Bonus +15%\"", Screen);

		// Two taps move the result on to the page with the total points.
		NextStep();
		NextStep();
		string screen = Screen;
		Assert.Contains(Settlement + "/Rank/Info1/Content \"1500\"", screen);
		Assert.Contains(Settlement + "/Rank/Content2 \"Extra bonus for the next 10 minutes!\"", screen);

		TapThroughSettlement();
		Assert.Equal(eProcID.Activity, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(Tip + "rankBonus/timeText \"Bonus +15%\"", Screen);
	}

	[Fact]
	public void EventsTabLoadsListOnceThenOpensItFromWhatItHas()
	{
		QuickLogin();
		int before = Sent(409);
		Host.Do("click " + Tab + "13Main_Activity_Item");
		Assert.Equal(eProcID.Activity, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(List + "A_Item0/Name \"Cat Cup\"", Screen);

		Host.Do("click " + Tab + "11Main_Page_Item");
		Host.Do("click " + Tab + "13Main_Activity_Item");
		// Two openings of the tab send one 409 request: the list is fetched once and later
		// openings reuse it.
		Assert.Equal(before + 1, Sent(409));
		Assert.Equal(eProcID.Activity, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(List + "A_Item0/Name \"Cat Cup\"", Screen);

		// a refreshed list holds the announced events of the last reply alone
		string notice = "{\"id\": 1, \"startTimestamp\": 1700000000, \"endTimestamp\": 2000000000}";
		// The first reply announces two events and the second one; a count of 1 afterwards shows
		// the second reply replaced the list instead of adding to it.
		foreach (string notices in new[] { "\"0\": " + notice + ", \"1\": " + notice, "\"0\": " + notice })
			using (Answer(409, "[{\"reply\": 410, \"status\": 0, \"active\": {}, \"notice\": {" + notices + "}}]"))
			{
				NetRequest.instance.requestUpdateActivity();
				Host.Do("wait 1");
			}
		Assert.Equal(1, PlayerData.instance.activityZoneMgr.GetNoticeZoneLength());
	}

	[Fact]
	public void EventStagesListOnlyStagesWhosePreviousStageIsCleared()
	{
		OpenEventStages();
		string screen = Screen;
		Assert.Contains(List + "A_Item0/name \"Cup Round 2\"", screen);
		Assert.Contains(List + "A_Item1/name \"Cup Round 1\"", screen);
		Assert.Contains(List + "A_Item1/availableTimes \"Cleared today : 1 / 5\"", screen);
		Assert.DoesNotContain("Cup Round 3", screen);
	}

	[Fact]
	public void EventEndedOnEnteringShowsItsMessageAndDropsTheEvent()
	{
		OpenEventStages();
		Host.Do("click " + List + "A_Item1");
		Host.Do("click " + List + "A_Item0");
		// Status 335003 on the enter reply is what brings up the ended message.
		using (Answer(335, "[{\"reply\": 3351, \"status\": 335003}]"))
			Host.Do("click " + Fight);
		Assert.Contains("/MsgBox_Center_Main(Clone)/PopUp/Title \"This event has ended.\"", Screen);

		Host.Do("click /MsgBox_Center_Main(Clone)/PopUp/Button1");
		Assert.Equal(eProcID.Activity, MainBaseBehaviour.procMgr.curProcID);
		Assert.DoesNotContain("Cat Cup", Screen);
	}

	[Fact]
	public void HitParadeOpensEventRankingBoardFromItsReply()
	{
		QuickLogin();
		Host.Do("click " + Tab + "13Main_Activity_Item");
		Host.Do("click " + Bar + "Button_Right");
		Assert.Contains(List + "A_Item0/Name \"Cat Cup Ranking\"", Screen);

		int before = Sent(451);
		Host.Do("click " + List + "A_Item0");
		Assert.Equal(before + 1, Sent(451));
		string screen = Screen;
		Assert.Contains(Tip + "Text \"Your points: 1200\"", screen);
		Assert.Contains(List + "A_Item0/Name \"Rin\"", screen);
		Assert.Contains(List + "A_Item0/Score \"5400 pts\"", screen);
		Assert.Contains(List + "A_Item0/TopRank [first]", screen);
		Assert.Contains(List + "A_Item3/Name \"Tester\"", screen);
		Assert.Contains(List + "A_Item3/Rank/Num_1 [rank_4]", screen);
	}

	[Fact]
	public void RankingBoardGoesBackToWhereItWasOpened()
	{
		OpenEventStages();
		Host.Do("click " + Bar + "Button_Right");
		Assert.Contains(List + "A_Item0/Name \"Rin\"", Screen);
		Host.Do("click " + Bar + "Button_Left");
		Assert.Contains(List + "A_Item1/name \"Cup Round 1\"", Screen);

		Host.Do("click " + Bar + "Button_Left");
		Host.Do("click " + Bar + "Button_Right");
		Host.Do("click " + List + "A_Item0");
		Host.Do("click " + Bar + "Button_Left");
		Assert.Contains(List + "A_Item0/Name \"Cat Cup Ranking\"", Screen);
	}

	[Fact]
	public void RankingBonusAsksForNewBonusWhenItRunsOutAndShowsIt()
	{
		// The override holds only during login, so the bonus runs out 6 seconds later and the next
		// 449 request is answered from the unchanged file, whose percent the test expects to be
		// 20.
		using (Answer(449, "[{\"reply\": 450, \"status\": 0, \"countdown\": 6, \"percent\": 10, \"totalCountdown\": 60}]"))
			QuickLogin();
		System.Diagnostics.Stopwatch sinceLogin = System.Diagnostics.Stopwatch.StartNew();
		Host.Do("click " + Tab + "13Main_Activity_Item");
		Host.Do("click " + List + "A_Item0");
		Assert.Contains(Tip + "rankBonus/timeText \"Bonus +10%\"", Screen);

		int before = Sent(449);
		// Sleeps until 6.5 seconds after login, half a second past the countdown; Math.Max keeps
		// the wait at zero when login and the taps took longer.
		System.Threading.Thread.Sleep(Math.Max(0, 6500 - (int)sinceLogin.ElapsedMilliseconds));
		Host.Do("wait 3");
		Assert.Equal(before + 1, Sent(449));
		Assert.Contains(Tip + "rankBonus/timeText \"Bonus +20%\"", Screen);
		Assert.Equal(20, PlayerData.instance.HitParadeMgr.GetBonusPercent());
	}
}
