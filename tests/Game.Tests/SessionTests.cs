using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using EldaTor;
using UnityEngine;
using Xunit;

/// Server list and dev accounts, language, network errors and re-login, battle reconnect, tutorial.
public class SessionTests : GameTest
{
	const string ServerList = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/ServerList_Center_Main(Clone)";
	const string MsgBox = "/MsgBox_Center_Main(Clone)/PopUp";
	const string Pointed = "/MsgBox_Center_Main(Clone)/Dialog_MsgBoxCenter(Clone)/BtnFunc/EducationBtn";
	const string Edu = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Education_Panel(Clone)/WndMode";
	const string Perf = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Shop_Center_Performance(Clone)";
	const string ShopTab = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Main_Bottom(Clone)/BtnGrp/14Main_Shop_Item";

	public SessionTests(ServerFixture fixture) : base(fixture) { }

	/// A shared reply file with its first reply changed.
	static string Reply(int cmd, Action<JsonNode> change)
	{
		JsonNode replies = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies", cmd + ".json")));
		change(replies[0]);
		return replies.ToJsonString();
	}

	/// From the start, the title's dev button and the server list's login on test server B; then the
	/// main page's first loads.
	void DevLoginOn(string url)
	{
		PlayerPrefs.SetString("_dev/showDevBtn", "1");
		string serverB = GlobalData.instance.AUTO_LOGIN_SERVER_INFO_TRY;
		GlobalData.instance.AUTO_LOGIN_SERVER_INFO_TRY = url;
		StartToTitle();
		Host.Do("click " + Title + "/DevBtn");
		Host.Do("type " + ServerList + "/ipAc tester01");
		Host.Do("click " + ServerList + "/btLogin3");
		GlobalData.instance.AUTO_LOGIN_SERVER_INFO_TRY = serverB;
		Host.Do("wait 3");
	}

	void Choose(string popup, string entry)
	{
		Assert.Equal(string.Empty, Host.Do("select " + popup + " " + entry));
	}

	/// The data of each request of that command the server got, after the first skip requests.
	static string[] Sent(GameServer.Server server, int cmd, int skip = 0)
	{
		return server.Requests.Skip(skip).Where(r => r.GetProperty("cmd").GetInt32() == cmd).Select(r => r.GetProperty("data").GetRawText()).ToArray();
	}

	// ---- server list and dev accounts ----

	[Fact]
	public void DevButtonLogsInAsTheTypedAccountOnTheChosenServer()
	{
		int before = Fixture.Server.Requests.Count;
		PlayerPrefs.SetString("_dev/showDevBtn", "1");
		StartToTitle();
		Host.Do("click " + Title + "/DevBtn");
		Assert.Equal(eProcID.ServerList, MainBaseBehaviour.procMgr.curProcID);
		Host.Do("type " + ServerList + "/ipAc tester02");
		Choose(ServerList + "/pmServerlist", "Local");
		Host.Do("wait 1");

		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.Equal("tester02", MainBaseBehaviour.netMgr.Session);
		Assert.Equal(new[] { "{\"session\":\"tester02\"}" }, Sent(Fixture.Server, 46, before));
		Assert.Contains("{\"session\":\"tester02\"}", Sent(Fixture.Server, 48, before));
		Assert.Contains("Main_Top_UserInfo(Clone)/Name/Text \"Tester\"", Screen);
	}

	[Fact]
	public void DevAccountRules()
	{
		// Without the pref the title has no dev button.
		int before = Fixture.Server.Requests.Count;
		StartToTitle();
		Assert.Null(GameObject.Find(Title + "/DevBtn"));

		// A test account may hold only letters, digits and "_": the server pick is undone.
		PlayerPrefs.SetString("_dev/showDevBtn", "1");
		StartToTitle();
		Host.Do("click " + Title + "/DevBtn");
		Host.Do("type " + ServerList + "/ipAc bad name!");
		Choose(ServerList + "/pmServerlist", "Local");
		Host.Do("wait 1");
		Assert.Equal(eProcID.ServerList, MainBaseBehaviour.procMgr.curProcID);
		Assert.Equal("Select Server", GameObject.Find(ServerList + "/pmServerlist").GetComponent<UIPopupList>().value);
		Assert.Empty(Sent(Fixture.Server, 46, before));

		// A Facebook id must be digits only.
		Choose(ServerList + "/pmSnsSrc", "FacebookID");
		Host.Do("type " + ServerList + "/ipAc tester03");
		Choose(ServerList + "/pmServerlist", "Local");
		Assert.Empty(Sent(Fixture.Server, 46, before));

		// An account from the user list logs in at once, on the login server.
		Choose(ServerList + "/pmUserList", "tester03");
		Host.Do("wait 1");
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.Equal("tester03", MainBaseBehaviour.netMgr.Session);
	}

	// ---- language ----

	[Fact]
	public void ChoosingAnotherLanguageOnTheTitleShowsItsText()
	{
		StartToTitle();
		try
		{
			Assert.Contains(Title + "/PlayerUID \"Welcome to the world of cats!\"", Screen);
			Host.Do("click " + Title + "/Btn_Language");
			Host.Do("click " + Title + "/Popup/BtnArea/LangOption0");

			string screen = Screen;
			Assert.Contains(Title + "/PlayerUID \"歡迎來到貓咪的世界！\"", screen);
			Assert.Contains(Title + "/Btn_Language [login_btn_lan_tw]", screen);
			Assert.DoesNotContain("MsgBox_Center_LoadingCircle", screen);
			Assert.Equal("TW", PlayerPrefs.GetString("_dev/Lang"));
			// Its font came from the patch host, and every label shown carries it.
			Assert.All(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => Assert.Equal("TWFont", l.trueTypeFont.name));

			Host.Do("click " + Title + "/Main_Page");
			Assert.Contains("/LoginTypeOption0/Text \"快速登入\"", Screen);
			Assert.All(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => Assert.Equal("TWFont", l.trueTypeFont.name));
		}
		finally
		{
			MainBaseBehaviour.procMgr.ChangeLanguage("en");
		}
	}

	// ---- errors and re-login ----

	[Fact]
	public void FailedRequestShowsRetryBoxAndRetryResendsOnceTheServerIsBack()
	{
		using (OwnServer own = new OwnServer())
		{
			DevLoginOn(own.Url);
			own.Stop();
			Host.Do("click " + ShopTab);
			Assert.Contains(MsgBox + "/Content \"Could not reach the server. Tap OK to try again.\"", Screen);

			own.Start();
			Host.Do("click " + MsgBox + "/Button1");
			Assert.Single(Sent(own.Server, 342));
			Assert.Equal(eProcID.Shop, MainBaseBehaviour.procMgr.curProcID);
			Assert.DoesNotContain(MsgBox + "/Content", Screen);
		}
	}

	[Fact]
	public void RetryFailingAgainOffersReLoginWhichLogsInAgainFromTheTitle()
	{
		using (OwnServer own = new OwnServer())
		{
			DevLoginOn(own.Url);
			int before = Fixture.Server.Requests.Count;
			own.Stop();
			Host.Do("click " + ShopTab);
			Host.Do("click " + MsgBox + "/Button1");
			Host.Do("click " + MsgBox + "/Button1");
			string screen = Screen;
			Assert.Contains(MsgBox + "/Button1/Label \"Retry\"", screen);
			Assert.Contains(MsgBox + "/Button2/Label \"Title Screen\"", screen);

			Host.Do("click " + MsgBox + "/Button2");
			Assert.Equal(eProcID.TitlePage, MainBaseBehaviour.procMgr.curProcID);
			Host.Do("click " + Title + "/Main_Page");
			Host.Do("click " + Title + "/Popup/BtnArea/LoginTypeOption0");
			Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
			Assert.Single(Sent(Fixture.Server, 101, before));
			Assert.Equal(6, PlayerData.instance.pcMgr.GetPCCount());
			Assert.Equal(3, PlayerData.instance.friendDataManager.Count);
		}
	}

	[Fact]
	public void ErrorStatusesShowTheirBoxes()
	{
		string storeClosed = Reply(342, r => { r["status"] = 342001; });
		string serverError = "[{\"reply\": 56, \"status\": 99, \"msg\": \"maintenance\"}]";
		using (OwnServer own = new OwnServer((342, serverError)))
		{
			DevLoginOn(own.Url);
			// The server's own report of an error offers a new login.
			Host.Do("click " + ShopTab);
			Assert.Contains(MsgBox + "/Content \"The server sent a reply the game cannot read. Please log in again.\nmsg=code=99, maintenance\"", Screen);
			Host.Do("click " + MsgBox + "/Button1");
			Assert.Equal(eProcID.TitlePage, MainBaseBehaviour.procMgr.curProcID);
		}
		using (OwnServer own = new OwnServer((342, storeClosed)))
		{
			DevLoginOn(own.Url);
			// A reply's error status shows its code; the shop stays closed.
			Host.Do("click " + ShopTab);
			Assert.Contains(MsgBox + "/Content \"Error Code : 342001\"", Screen);
			Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		}
	}

	// ---- battle reconnect ----

	[Fact]
	public void LoginWithAnInterruptedBattleGoesOnWithThatFight()
	{
		string openBattle = Reply(303, r =>
		{
			r["reply"] = 107;
			r["subZoneId"] = 2;
			r["subZoneType"] = 1;
			r["battleType"] = 0;
			r["battleEventId"] = 0;
			r["helpPlayerId"] = "100002";
		});
		using (OwnServer own = new OwnServer((106, openBattle)))
		{
			DevLoginOn(own.Url);

			Assert.Equal(eProcID.None, MainBaseBehaviour.procMgr.curProcID);
			Assert.True(MainBaseBehaviour.procMgr.fightWnd.visible);
			Assert.False(MainBaseBehaviour.procMgr.reconnectBattleFlag);
			Assert.Equal(2, GlobalData.instance.enterSubzoneID);
			Assert.Equal(1, GlobalData.instance.enterZoneID);
			Assert.Equal("100002", GlobalData.instance.battleHelperUID);
			Assert.Contains("Fight_BottomRightPanel(Clone)/BottomFightPanel_0/tag_1/Animation/Card [c001a]", Screen);
			// The fight asks for its next wave, of the battle that was open.
			for (int i = 0; i < 30 && Sent(own.Server, 303).Length == 0; i++)
				Host.Do("wait 2");
			Assert.Contains("{\"subZone\":2,\"deck\":1}", Sent(own.Server, 303));
		}
	}

	// ---- tutorial ----

	static string BeginnerInfo(int status)
	{
		return Reply(101, r => { r["beginnerGuideStatus"] = status; });
	}

	/// Does what a new player does with the tutorial on screen: taps through the story, takes the
	/// second cat, taps what the tutorial points at, goes on in dialogs and boxes, drops the key on the
	/// box of the card draw, names the team "Kitty" and leaves the congratulation; until the tutorial
	/// is over.
	void FollowTutorial()
	{
		bool swiped = false;
		for (int n = 0; n < 100 && PlayerData.instance.educationMgr.NowHasEducation; n++)
		{
			string screen = Screen;
			GameObject key = GameObject.Find(Perf + "/action1/key");
			if (screen.Contains(Edu + "/Story/Context"))
				Host.Do("click " + Edu + "/Story/Context");
			else if (screen.Contains(Edu + "/Character/Title/Text"))
			{
				// a swipe to the right brings the second cat to the front, which is then taken
				if (!swiped)
					swiped = Host.Do("drag " + Edu + "/Character/Select/Icon1 200,0").Length == 0;
				else
					Host.Do("click " + Edu + "/Character/Decision/Button");
			}
			else if (screen.Contains(Edu + "/SetName/NameInput/Submit_Btn/Text") && !screen.Contains(MsgBox + "/Content"))
			{
				Host.Do("type " + Edu + "/SetName/NameInput/CodeInput Kitty");
				Host.Do("click " + Edu + "/SetName/NameInput/Submit_Btn");
			}
			else if (screen.Contains(Pointed))
				Host.Do("click " + Pointed);
			else if (screen.Contains("DialogGroup/Content"))
				Host.Do("click /MsgBox_Center_Main(Clone)/FullScreenReceiver");
			else if (screen.Contains(MsgBox + "/Button1"))
				Host.Do("click " + MsgBox + "/Button1");
			else if (key != null && key.activeInHierarchy && !MainBaseBehaviour.procMgr.IsLockInput())
				DropKeyOnBox(key);
			else if (MainBaseBehaviour.procMgr.curProcID == eProcID.Congratulation)
				Host.Do("click /_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Congratulation_PopUp(Clone)/InfoBoard/BtnFunc1");
			else
				Host.Do("wait 1");
		}
	}

	/// A drag of the draw's key onto its box.
	void DropKeyOnBox(GameObject key)
	{
		Host.Do("drag " + Perf + "/action1/key " + Perf + "/action1/box");
	}

	[Fact]
	public void NewPlayerIsLedThroughTheTutorialToTheMainPage()
	{
		using (OwnServer own = new OwnServer((101, BeginnerInfo(0))))
		{
			DevLoginOn(own.Url);
			Assert.Equal(eProcID.Education, MainBaseBehaviour.procMgr.curProcID);
			Assert.Contains(Edu + "/Story/Context [Story01]", Screen);

			FollowTutorial();

			Assert.False(PlayerData.instance.educationMgr.NowHasEducation);
			Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
			Assert.False(MainBaseBehaviour.procMgr.IsLockInput());
			Assert.Equal(2, PlayerData.instance.beginnerGuideStatus);
			Assert.Contains("Main_Top_UserInfo(Clone)/Name/Text \"Kitty\"", Screen);
			Assert.Equal(new[] { "{\"0\":\"1\",\"1\":\"1\"}", "{\"0\":\"2\",\"1\":\"Kitty\"}" }, Sent(own.Server, 109));
			// The team of the tutorial fight was saved, and the shop opened with the store's answer.
			Assert.Single(Sent(own.Server, 151));
			Assert.Single(Sent(own.Server, 342));
		}
	}

	[Fact]
	public void PlayerWhoChoseACatResumesAtTheGuidedPlay()
	{
		using (OwnServer own = new OwnServer((101, BeginnerInfo(1))))
		{
			DevLoginOn(own.Url);

			Assert.True(PlayerData.instance.educationMgr.NowHasEducation);
			Assert.Equal(eProcID.CardMenu, MainBaseBehaviour.procMgr.curProcID);
			Assert.Contains(Pointed + "/Text \"Team\"", Screen);
			Assert.Empty(Sent(own.Server, 109));
		}
	}
}
