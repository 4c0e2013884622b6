using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EldaTor;
using UnityEngine;
using Xunit;

/// Single mode, on local data, with SimulateNetMgr answering in place of the server.
public class OfflineTests : GameTest
{
	const string ServerList = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/ServerList_Center_Main(Clone)";
	const string Center = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center";
	const string List = "/MainViewUI_V(Clone)/$1_Anchor/$1_Offset";
	const string FightButton = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/TeamDeploy_Bottom_FightBtn(Clone)/Btn_Fight";
	const string Settlement = Center + "/Fight_CenterPanel(Clone)/FightSettlement";
	const string AskBoard = Settlement + "/Defeat/AskBoard";
	const string MsgBox = "/MsgBox_Center_Main(Clone)/PopUp";
	const string FriendButton = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/MainPage_Bottom(Clone)/BtnGrp/Btn_Friend";
	const string Back = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_Title(Clone)/TitleObj/Button_Left";
	const string Find = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Friend_Top(Clone)/Friend_Item_FindFriendItem/";

	readonly int _firstRequest;

	public OfflineTests(ServerFixture fixture) : base(fixture)
	{
		_firstRequest = Fixture.Server.Requests.Count;
		// A new run of the app makes its simulator anew, which loads the battle scripts again.
		typeof(SimulateNetMgr).GetField("_simulateNetMgr", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// The server list's single mode, from the title's dev button.
	void PlayOffline()
	{
		PlayerPrefs.SetString("_dev/showDevBtn", "1");
		StartToTitle();
		Host.Do("click " + Title + "/DevBtn");
		Host.Do("click " + ServerList + "/btSingleMode");
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SingleModeReachesTheMainPageOnLocalData(bool fromServerList)
	{
		if (fromServerList)
			PlayOffline();
		else
		{
			// With the network off in the settings, the title's dev button plays offline at once.
			GlobalData.instance.USE_NETWORK = false;
			PlayerPrefs.SetString("_dev/showDevBtn", "1");
			StartToTitle();
			Host.Do("click " + Title + "/DevBtn");
		}
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.False(GlobalData.instance.USE_NETWORK);
		Assert.Contains("Main_Top_UserInfo(Clone)/Name/Text \"單機版－測試帳號\"", Screen);
		Assert.Equal(41, PlayerData.instance.pcMgr.GetPCCount());
		Assert.Equal(9, PlayerData.instance.friendDataManager.Count);
		Assert.Equal(_firstRequest, Fixture.Server.Requests.Count);
	}

	/// Each group of simulator replies, each through its reply class to what that class changes.
	[Theory]
	[InlineData("login")]
	[InlineData("cards")]
	[InlineData("friends")]
	[InlineData("shop")]
	public void SimulatorRepliesParseInTheirReplyClasses(string group)
	{
		PlayOffline();
		NetRequest net = NetRequest.instance;
		PlayerData pd = PlayerData.instance;
		switch (group)
		{
			case "login":
				net.requestLoadInfo();
				Assert.Equal("player01", pd.nickName);
				Assert.Equal(13380, pd.gold);
				net.requestLoadCardInfo();
				Assert.Equal(12, pd.pcMgr.GetPCCount());
				Assert.Equal(12u, pd.pcMgr.GetPC(12).CardID);
				net.requestLoadDeckInfo();
				Assert.Equal(new[] { 11, 12, 0, 0, 0, -1 }, new[] { 0, 1, 2, 3, 4, 5 }.Select(i => pd.deckMgr.GetDecks()[2, i]));
				net.requestLoadSubZoneInfo();
				Assert.Equal(2, pd.subZoneMgr.GetSubZone(1).passCount);
				net.requestLoadFriendInfo();
				Assert.Equal(2, pd.friendDataManager.Count);
				Assert.Equal("nick002", pd.friendDataManager.GetFriendData("11").nickname);
				net.requestLoadInvitationInfo();
				Assert.Equal("nick001", pd.invitationMgr.GetInvitation("10").nickname);
				net.requestLoadBattleFriendListInfo();
				Assert.Equal(97, pd.receivedBeanCount);
				Assert.Equal(1, pd.battleFriendDataManager.GetBattleFriendData("10").useTimes);
				pd.buyEquipmentLimitCount_Bean = 9;
				net.requestLoadBuyLimitInfo();
				Assert.Equal(0, pd.buyEquipmentLimitCount_Bean);
				net.requestLoadBonusCardInfo();
				Assert.Equal(2, pd.commonBonusCardInfoList.Count);
				net.requestLoadBannerInfo();
				Assert.Equal(2, pd.bannerDataManager.Count);
				break;
			case "cards":
				net.requestUpgradeCard(1, 2);
				net.requestEvolveCard(1, 3);
				net.requestCardSkillLearn(1, 4);
				net.requestSellCard(new List<int> { 5 });
				// The main page adds the simulated sale price of card 5 to the gold.
				Assert.Equal(50 + 10700, pd.gold);
				net.requestLockCard(new List<uint> { 6 }, new List<uint>());
				net.requestUpdateDeck();
				break;
			case "friends":
				// The offline player has room for friends: an invitation is accepted and a player found.
				Tap(FriendButton);
				Tap(List + "/A_Item2");
				Tap(List + "/A_Item0");
				Tap(MsgBox + "/Button1");
				Assert.Contains(MsgBox + "/Content \"千萬別加我 is now your friend.\"", Screen);
				Tap(MsgBox + "/Button1");
				Assert.Equal("千萬別加我", pd.friendDataManager.GetFriendData("991").nickname);
				Tap(Back);
				Tap(List + "/A_Item1");
				Host.Do("type " + Find + "FriendUID_Input 5");
				Tap(Find + "FindFriend_Btn");
				Assert.Contains(MsgBox + "/Content \"nick1\nPlayer ID :5\"", Screen);
				Tap(MsgBox + "/Button2");
				Tap(Back);
				Tap(Back);
				net.requestDeleteFriend("1");
				net.requestDeleteInvitation(new List<string> { "992" });
				net.requestGetInvitationHelpCardInfo("4");
				net.requestUpdateRandomBattleFriendList();
				Assert.DoesNotContain(MsgBox + "/Content", Screen);
				net.requestSendFriendInvitation("10");
				Assert.Contains(MsgBox + "/Content \"Error Code : 3190001\"", Screen);
				Assert.DoesNotContain("LoadingCircle", Screen);
				return;
			case "shop":
				net.requestBuyEnergy(1);
				net.requestBuyCardLimit(1);
				net.requestBuyFriendLimit(1);
				net.requestBuyBagLimit(1);
				net.requestBuyBonusCard(1, 2, 0);
				net.requestDeleteBonusCard(1, 2);
				net.requestBuyCardPackage(1, 1, 1);
				Tap(Center + "/Main_Bottom(Clone)/BtnGrp/14Main_Shop_Item");
				Assert.Equal(7, pd.storeDataManager.getStoreList().Count);
				// Both simulated store events are in the design data, so no error log is sent.
				Assert.Contains(List + "/A_Item2/Shop_FunctionName/Text \"Events\"", Screen);
				Assert.Equal(_firstRequest, Fixture.Server.Requests.Count);
				net.requestUpdateActivity();
				Host.Do("wait 1");
				Assert.Equal(eProcID.Activity, MainBaseBehaviour.procMgr.curProcID);
				Assert.Contains(List + "/A_Item0/Name \"Cat Cup\"", Screen);
				break;
		}
		Assert.DoesNotContain(MsgBox + "/Content", Screen);
		// Each reply class that ends a request's loading circle did.
		Assert.DoesNotContain("LoadingCircle", Screen);
	}

	[Fact]
	public void OfflineFightPlaysTheTestScriptsRevivesAndWinsTheRewardCards()
	{
		PlayOffline();
		Tap(Center + "/Main_Bottom(Clone)/BtnGrp/12Main_Adventure_Item");
		Tap(List + "/A_Item0");
		// The Bakery Roof's script (3001) is lost; after a revive the script of no key (-1) is won.
		Tap(List + "/A_Item1");
		Tap(List + "/A_Item0");
		Tap(FightButton);
		WaitFor(() => Main.Instance.fightMgr.settlementDisplay.CanDoNextStep);
		Assert.Contains(AskBoard + "/Title \"Revive\"", Screen);
		Tap(AskBoard + "/Button0");
		Assert.Equal(0, PlayerData.instance.bean);
		WaitFor(() => Screen.Contains(Settlement + "/Title \"Battle Results\""));

		// The gold and the card fly from the enemies that hold them.
		Assert.Contains("/TitlePanel/GoldLabel/Text \"50\"", Screen);
		Assert.Contains("/TitlePanel/ItemLabel/Text \"1\"", Screen);
		Assert.Equal(41 + 5, PlayerData.instance.pcMgr.GetPCCount());
		Assert.Equal(120u, PlayerData.instance.pcMgr.GetPC(42).CardID);
		// Only the client's error logs (the effects are not on the patch host) reach the server.
		Assert.All(Fixture.Server.Requests.Skip(_firstRequest), r => Assert.Equal(30, r.GetProperty("cmd").GetInt32()));
		// The level up, the new card and the helper's reward; then the battle is left for the map.
		WaitFor(() => Main.Instance.fightMgr.settlementDisplay.CanDoNextStep);
		for (int i = 0; i < 4; i++)
			Tap(Settlement);
		WaitFor(() => MainBaseBehaviour.procMgr.curProcID == eProcID.Map);
		Assert.Contains("/Main_Top_Title(Clone)/TitleObj/Title/Text \"Cat Town\"", Screen);

		// Leaving the battle left the nine offline friends as they were: a second fight, with one of
		// them as helper, settles with that friend's help and ends on the map.
		Tap(List + "/A_Item0");
		Assert.Contains(List + "/A_Item0/Friend_Name/Text \"我超牛\"", Screen);
		Tap(List + "/A_Item0");
		Tap(FightButton);
		WaitFor(() => Main.Instance.fightMgr.settlementDisplay.CanDoNextStep);
		Tap(Settlement);
		Tap(Settlement);
		string screen = Screen;
		Assert.Contains(Settlement + "/Victory/FightFriendInfo/FriendInfo/FriendName \"我超牛\"", screen);
		Assert.Contains(Settlement + "/Victory/FightFriendInfo/CardIcon/Level \"LV14\"", screen);
		Tap(Settlement);
		WaitFor(() => MainBaseBehaviour.procMgr.curProcID == eProcID.Map);
		Tap(Center + "/Main_Bottom(Clone)/BtnGrp/11Main_Page_Item");
		Tap(FriendButton);
		Tap(List + "/A_Item0");
		Assert.Equal(9, PlayerData.instance.friendDataManager.Count);
		Assert.Contains(List + "/A_Item8/Friend_Name/Text \"我的名字只能放十個字\"", Screen);
	}
}
