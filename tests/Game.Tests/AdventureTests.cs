/*
 * UI tests for the adventure flow, run against the shared test server. They tap through zones,
 * sub-zones, helper choice, team deploy, fights, revives and the settlement. Then they check three
 * things: the screen text dump, the requests recorded by the server and the resulting PlayerData
 * and proc state. ToSubZones logs in and records how many requests the server has seen, and Sent
 * counts only requests after that mark. Tests that read Sent therefore reach it through ToSubZones
 * or StartLostFight first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using EldaTor;
using UnityEngine;
using Xunit;

public class AdventureTests : GameTest
{
	const string Top = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top";
	const string Center = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center";
	const string AdventureTab = Center + "/Main_Bottom(Clone)/BtnGrp/12Main_Adventure_Item";
	const string TitleBar = Top + "/Main_Top_Title(Clone)/TitleObj";
	/// <summary>
	/// Rows of whichever list view is open. The zone, sub-zone and helper lists all sit under this
	/// one path, so an A_Item index means a different row on each screen.
	/// </summary>
	const string List = "/MainViewUI_V(Clone)/$1_Anchor/$1_Offset";
	const string ZoneInfo = Top + "/ZoneInfo_Top(Clone)/InfoBoard/ContentPanel/AdventureZone";
	const string Sort = Center + "/BattleFriend_Center_Filter(Clone)";
	const string Team = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/TeamDeploy_Bottom_SmallCard(Clone)/TeamPanel/Team";
	const string FightButton = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/TeamDeploy_Bottom_FightBtn(Clone)/Btn_Fight";
	const string FightTitle = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-TopRight/Fight_TopRightPanel(Clone)/TitlePanel";
	const string Cards = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-BottomRight/Fight_BottomRightPanel(Clone)/BottomFightPanel_0";
	const string Settlement = Center + "/Fight_CenterPanel(Clone)/FightSettlement";
	const string AskBoard = Settlement + "/Defeat/AskBoard";
	const string FriendInfo = Settlement + "/Victory/FightFriendInfo";
	const string MsgBox = "/MsgBox_Center_Main(Clone)/PopUp";

	// The sub-zone list shows the newest first: Bakery Roof (3), Fish Market (2), Alley Gate (1).
	const string BakeryRoof = List + "/A_Item0";
	const string FishMarket = List + "/A_Item1";
	// The helper list: friends Rin, Mika, Tomo, then the passers-by, then "No helper".
	const string Rin = List + "/A_Item0";
	const string Mika = List + "/A_Item1";
	/// <summary>
	/// The helper list holds three friends at indexes 0 to 2 and five passers-by at 3 to 7. That
	/// puts "No helper" at 3 + 5 = 8.
	/// </summary>
	const string Hana = List + "/A_Item3";
	const string NoHelper = List + "/A_Item8";

	/// <summary>
	/// Request count seen before the test's own actions. It is set only in ToSubZones and stays 0
	/// in tests that never call it.
	/// </summary>
	int _firstRequest;

	public AdventureTests(ServerFixture fixture) : base(fixture) { }

	void Shows(string path, string text)
	{
		// Screen is read once, so the assertion and its failure message come from the same
		// snapshot.
		string screen = Screen;
		// A shown label appears as its path, a space and the text in double quotes. On failure the
		// message lists every screen line starting with that path, which shows what the label said
		// instead.
		Assert.True(screen.Contains(path + " \"" + text + "\""), string.Join("\n", screen.Split('\n').Where(l => l.StartsWith(path))));
	}

	void ShowsSprite(string path, string sprite)
	{
		// Sprites appear as the path followed by the sprite name in square brackets.
		Assert.Contains(path + " [" + sprite + "]", Screen);
	}

	/// The data of each request of that command sent since the test logged in.
	List<JsonElement> Sent(int cmd)
	{
		// Each recorded request is JSON with "cmd" and "data". Skipping the mark drops the login
		// traffic.
		return Fixture.Server.Requests.Skip(_firstRequest)
			.Where(r => r.GetProperty("cmd").GetInt32() == cmd)
			.Select(r => r.GetProperty("data")).ToList();
	}

	/// Logs in and opens the sub-zones of Cat Town; once the Bakery Roof is passed, the Boss Cat Den
	/// opens above it.
	void ToSubZones(bool bakeryRoofPassed = false)
	{
		QuickLogin();
		// The mark is taken after QuickLogin, so login requests are excluded. It is taken before
		// the adventure tab is tapped, so everything the zone screens send is counted.
		_firstRequest = Fixture.Server.Requests.Count;
		// The pass is recorded before the adventure tab is tapped, so the sub-zone list is built
		// with the Bakery Roof already passed.
		if (bakeryRoofPassed)
			PlayerData.instance.subZoneMgr.GetSubZone(3).passCount = 1;
		Tap(AdventureTab);
		// On the zone list, row 0 is Cat Town, as the first test checks.
		Tap(List + "/A_Item0");
	}

	/// From the sub-zone list: the sub-zone, the helper, the fight button.
	void StartFight(string subZone, string helper)
	{
		Tap(subZone);
		Tap(helper);
		Tap(FightButton);
	}

	/// Until the fight is over and its first settlement step may be left.
	void WaitForSettlement()
	{
		WaitFor(() => Main.Instance.fightMgr.settlementDisplay.CanDoNextStep);
	}

	/// The boss of the Boss Cat Den beats the team: the fight ends on the revive board.
	void StartLostFight()
	{
		ToSubZones(true);
		Shows(List + "/A_Item0/name", "Boss Cat Den");
		// With the Bakery Roof passed, row 0 is the Boss Cat Den, and no helper is taken.
		StartFight(List + "/A_Item0", NoHelper);
		WaitForSettlement();
	}

	[Fact]
	public void AdventureTabListsZonesSubZonesAndTheirInfo()
	{
		QuickLogin();
		Tap(AdventureTab);
		Shows(List + "/A_Item0/Name", "Cat Town");
		Tap(List + "/A_Item0");
		Shows(TitleBar + "/Title/Text", "Cat Town");
		Shows(BakeryRoof + "/name", "Bakery Roof");
		Shows(BakeryRoof + "/cost", "AP-6");
		Shows(List + "/A_Item2/name", "Alley Gate");
		// The Boss Cat Den is absent while the Bakery Roof has not been passed.
		Assert.DoesNotContain("Boss Cat Den", Screen);

		// The function icon on a row opens the zone info screen instead of entering the sub-zone.
		Tap(List + "/A_Item2/SubZone_FunctionIcon");
		Assert.Equal(eProcID.ZoneInfo, MainBaseBehaviour.procMgr.curProcID);
		Shows(ZoneInfo + "/ZoneName/ZoneNameLabel", "Alley Gate");
		Shows(ZoneInfo + "/ZoneDescription/ZoneDescriptionLabel", "A quiet alley where stray cats gather.");
		Tap(ZoneInfo + "/Close_Btn");
		Assert.Equal(eProcID.Map, MainBaseBehaviour.procMgr.curProcID);
		Shows(FishMarket + "/name", "Fish Market");
	}

	[Fact]
	public void SubZoneRefusedWithoutEnergyOrBagSpaceOffersTheWayOut()
	{
		ToSubZones();
		// An energy of 5 is below the Bakery Roof's cost of 6 (shown as "AP-6"), so entering is
		// refused.
		PlayerData.instance.ep = 5;
		Tap(BakeryRoof);
		Shows(MsgBox + "/Content", DefConst.DefString.Msg_APNotEnough);
		Assert.Equal(eProcID.Map, MainBaseBehaviour.procMgr.curProcID);
		Tap(MsgBox + "/Button1");
		Assert.Equal(eProcID.Backpack, MainBaseBehaviour.procMgr.curProcID);

		Tap(AdventureTab);
		Tap(List + "/A_Item0");
		// With the card limit equal to the cards owned, there is no room for a card won in the
		// fight.
		PlayerData.instance.cardLimit = PlayerData.instance.pcMgr.GetPCCount();
		Tap(FishMarket);
		Shows(MsgBox + "/Content", DefConst.DefString.BagOverflow);
		Tap(MsgBox + "/Button1");
		// Button1 of the overflow box sends exactly one command 342 before the shop opens.
		Assert.Single(Sent(342));
		Assert.Equal(eProcID.Shop, MainBaseBehaviour.procMgr.curProcID);

		// The Boss Cat Den opens once the Bakery Roof is passed, three times a day.
		PlayerData.instance.subZoneMgr.GetSubZone(3).passCount = 1;
		// Sub-zone 4 is the one the revive in the lost fight names. Three passes today against a
		// daily count of 3 gives "3 / 3", and entering is refused.
		PlayerData.instance.subZoneMgr.AddSubZone(new SubZone { ID = 4, passCount = 3, dailyPassCount = 3 });
		Tap(AdventureTab);
		Tap(List + "/A_Item0");
		Shows(List + "/A_Item0/availableTimes", "Cleared today : 3 / 3");
		Tap(List + "/A_Item0");
		Shows(MsgBox + "/Content", DefConst.DefString.ReachEnterZoneLimit);
		Assert.Equal(eProcID.Map, MainBaseBehaviour.procMgr.curProcID);
	}

	[Fact]
	public void SubZoneListsFriendsAndPassersByAsHelpersSortable()
	{
		ToSubZones();
		Tap(BakeryRoof);
		// With enough energy and bag space, tapping a sub-zone leads to the helper choice.
		Assert.Equal(eProcID.Friend, MainBaseBehaviour.procMgr.curProcID);
		Shows(TitleBar + "/Title/Text", "Choose Helper");
		Shows(Rin + "/Friend_Name/Text", "Rin");
		Shows(Rin + "/Friend_Closeness/Text", "Closeness 80");
		Shows(Hana + "/Friend_Name/Text", "Hana");
		Shows(Hana + "/Friend_Closeness/Text", "Not a friend yet");
		Shows(NoHelper + "/Friend_Name/Text", "No helper");

		// The right title button opens the sort filter. The choice applies on ConfirmBtn.
		Tap(TitleBar + "/Button_Right");
		Tap(Sort + "/SortGrp/Hp");
		Tap(Sort + "/ConfirmBtn");
		// The passers-by by their card's HP: Kai 680, Hana 595, Sora 525, Yuki 340, Ren 265.
		Shows(List + "/A_Item3/Friend_Name/Text", "Kai");
		Shows(List + "/A_Item3/Friend_Card_LevelHpAtk/Text", "680");
		Shows(List + "/A_Item7/Friend_Name/Text", "Ren");
		// The friends by the beans each gives: Rin 9, Mika 6, Tomo 5.
		Tap(TitleBar + "/Button_Right");
		Tap(Sort + "/SortGrp/Bean");
		Tap(Sort + "/ConfirmBtn");
		Shows(Rin + "/Friend_Name/Text", "Rin");
		Shows(Mika + "/Friend_Name/Text", "Mika");

		Tap(NoHelper);
		Assert.Equal(eProcID.DevTeamDeploy, MainBaseBehaviour.procMgr.curProcID);
		// Choosing no helper stores the helper UID as "0" and leaves the deploy screen without a
		// helper card.
		Assert.Equal("0", GlobalData.instance.battleHelperUID);
		Assert.Null(((ProcTeamDeploy)MainBaseBehaviour.procMgr.curProc).helperPC);
	}

	[Fact]
	public void FriendHelperGainsClosenessAndTodaysBeanInTheSettlement()
	{
		ToSubZones();
		StartFight(BakeryRoof, Mika);
		WaitForSettlement();
		// Three taps step past "Battle Results", "Level up!" and "New Card", the order the
		// settlement test checks, to the helper step.
		Tap(Settlement);
		Tap(Settlement);
		Tap(Settlement);
		Shows(Settlement + "/Title", "Helper Reward");
		Shows(FriendInfo + "/FriendInfo/FriendName", "Mika");
		// A fight with a friend as helper raises closeness by one: 35 becomes 36.
		Shows(FriendInfo + "/Closeness/NowValue", "35");
		Shows(FriendInfo + "/Closeness/NextValue", "36");
		// The invite button appears only for a helper who is not yet a friend.
		Assert.DoesNotContain(FriendInfo + "/BtnDecide", Screen);
		// "100002" is this friend's player ID, as the friend list box in the backpack tests shows.
		Assert.Equal(36u, PlayerData.instance.friendDataManager.GetFriendData("100002").closeness);
		Assert.Equal(1, PlayerData.instance.receivedBeanCount);
		Assert.Equal(1, PlayerData.instance.battleFriendDataManager.GetBattleFriendData("100002").useTimes);
	}

	[Fact]
	public void FightButtonSavesTheChangedTeamEntersTheSubZoneAndTakesTheEnergy()
	{
		ToSubZones();
		Tap(BakeryRoof);
		Tap(Rin);
		Shows(Team + "/Icon0/Sprite_Icon/Label_CardLV", "LV5");
		Shows(Team + "/Icon5/Sprite_Icon/FightFriendTag/Label", "Battle Friends");
		// The first two cards change places: a drag from the first slot dropped on the second.
		Assert.Equal(string.Empty, Host.Do("drag " + Team + "/Icon0/Sprite_Icon " + Team + "/Icon1/Sprite_Icon"));
		Shows(Team + "/Icon0/Sprite_Icon/Label_CardLV", "LV3");

		Tap(FightButton);
		// Command 151 carries the saved deck. Slot 0 now holds card 2 and slot 1 holds card 1, the
		// swapped order, and the local deck matches.
		JsonElement deck = Sent(151).Single().GetProperty("1").GetProperty("1");
		Assert.Equal(2, deck.GetProperty("0").GetInt32());
		Assert.Equal(1, deck.GetProperty("1").GetInt32());
		Assert.Equal(2, PlayerData.instance.deckMgr.GetDecks()[0, 0]);
		JsonElement enter = Sent(301).Single();
		Assert.Equal(3, enter.GetProperty("subZone").GetInt32());
		Assert.Equal("100004", enter.GetProperty("helpPlayerId").GetString());
		// Energy starts at 110, and the Bakery Roof costs 6.
		Assert.Equal(110 - 6, PlayerData.instance.ep);
		// During the fight no proc is current, and only the fight window is shown.
		Assert.Equal(eProcID.None, MainBaseBehaviour.procMgr.curProcID);
		Assert.True(MainBaseBehaviour.procMgr.fightWnd.visible);
	}

	[Fact]
	public void WonWavePlaysTheScriptAndAsksForTheNextOne()
	{
		ToSubZones();
		StartFight(BakeryRoof, Rin);
		WaitForSettlement();
		// The won wave asks for the next script, which is the result.
		List<JsonElement> scripts = Sent(303);
		// At least two scripts are sent: the first wave's and the one asked for after the wave is
		// won.
		Assert.True(scripts.Count >= 2);
		Assert.All(scripts, s => Assert.Equal(3, s.GetProperty("subZone").GetInt32()));
		Assert.All(scripts, s => Assert.Equal(1, s.GetProperty("deck").GetInt32()));
		Shows(FightTitle + "/RoundLabel/Text", "Round 2/30");
		// Skills hit, and every enemy fell.
		Assert.All(Main.Instance.fightMgr.GetDefendersData().Where(c => c.nCardID > 0), c => Assert.Equal(0, c.nCurrentHp));
		Assert.NotEqual("0", GameObject.Find(FightTitle + "/GoldLabel/Text").GetComponent<UILabel>().text);
		Shows(Settlement + "/Title", "Battle Results");
		// The effect bundles loaded: no error log went to the server.
		Assert.Empty(Sent(30));
	}

	[Fact]
	public void SpeedUpAndSkipWorkAndTheSpeedIsResetOnLeaving()
	{
		ToSubZones();
		StartFight(BakeryRoof, NoHelper);
		Tap(FightTitle + "/SpeedUpButton");
		// Each tap on the speed button raises the scale: 1 becomes 2, and a later tap makes 3.
		Assert.Equal(2f, Time.timeScale);
		ShowsSprite(FightTitle + "/SpeedUpButton/background", "X2");
		int scripts = Sent(303).Count;
		Tap(FightTitle + "/SkipButton");
		// Skip asks the server for a further script.
		Assert.True(Sent(303).Count > scripts);

		WaitForSettlement();
		Tap(FightTitle + "/SpeedUpButton");
		Assert.Equal(3f, Time.timeScale);
		// Without a helper the cards won are the last step; then the battle is left at normal speed.
		Tap(Settlement);
		Tap(Settlement);
		Tap(Settlement);
		WaitFor(() => MainBaseBehaviour.procMgr.curProcID == eProcID.Map);
		Assert.Equal(1f, Time.timeScale);
		// Without a helper no bean is received.
		Assert.Equal(0, PlayerData.instance.receivedBeanCount);
	}

	[Fact]
	public void LostFightRevivedWithBeansGoesOn()
	{
		StartLostFight();
		Shows(AskBoard + "/Title", "Revive");
		// A revive costs 100 beans (Button0) or 2 gems (Button1), and one revive is left today.
		Shows(AskBoard + "/Button0/Label", "100");
		Shows(AskBoard + "/Button1/Label", "2");
		Shows(AskBoard + "/Content2", "Left today  : [00ffff]1");
		int scripts = Sent(303).Count;
		Tap(AskBoard + "/Button0");
		JsonElement revive = Sent(306).Single();
		Assert.Equal(4, revive.GetProperty("subzone").GetInt32());
		Assert.Equal(DefConst.PAY_TYPE_BEAN, revive.GetProperty("payType").GetInt32());
		// Beans start at 300, and the revive costs 100.
		Assert.Equal(300 - 100, PlayerData.instance.bean);
		Assert.Equal(1, PlayerData.instance.buyResurrectionLimitCount_Bean);
		// The fight goes on with a new script, on the same panels, which the boss wins again.
		Assert.Equal(scripts + 1, Sent(303).Count);
		Assert.DoesNotContain(AskBoard + "/Title", Screen);
		ShowsSprite(Cards + "/tag_1/Animation/Card", "c001a");
		Assert.DoesNotContain("FullScreenBlackCover", Screen);
		WaitFor(() => Screen.Contains(AskBoard + "/Title"));
		// The day's single revive is used, so the count left drops from 1 to 0.
		Shows(AskBoard + "/Content2", "Left today  : [00ffff]0");
	}

	[Fact]
	public void ReviveIsRefusedWithoutQuotaOrCurrencyAndGivingUpLeaves()
	{
		StartLostFight();
		// The Boss Cat Den costs 8 energy from the starting 110.
		Assert.Equal(110 - 8, PlayerData.instance.ep);
		// 99 beans is one short of the 100 a revive costs.
		PlayerData.instance.bean = 99;
		Tap(AskBoard + "/Button0");
		Shows(MsgBox + "/Content", DefConst.DefString.NoEnoughBean);
		Tap(MsgBox + "/Button1");
		PlayerData.instance.bean = 300;
		// Setting the count used to 1 meets the day's quota of 1, so a bean revive is refused even
		// with enough beans.
		PlayerData.instance.buyResurrectionLimitCount_Bean = 1;
		Tap(AskBoard + "/Button0");
		Shows(MsgBox + "/Content", DefConst.DefString.ReachAddEnergyBeanQuotaLimit);
		Tap(MsgBox + "/Button1");
		// One gem is below the 2 a gem revive costs.
		PlayerData.instance.ruby = 1;
		Tap(AskBoard + "/Button1");
		Shows(MsgBox + "/Content", DefConst.DefString.NoEnoughGem);
		Tap(MsgBox + "/Button1");
		// None of the three refusals sent a revive request.
		Assert.Empty(Sent(306));

		// Button2 gives up, which moves the settlement to the defeat info step with no gold.
		Tap(AskBoard + "/Button2");
		Assert.Equal(DefConst.FightSettlementType.DEFEAT_SETTLEMENTINFO, Main.Instance.fightMgr.settlementDisplay.FightSettlementType);
		Shows(Settlement + "/Defeat/SettlementInfo/GoldNum", "0");
		Tap(Settlement);
		// Leaving the defeat settlement sends one command 308.
		Assert.Single(Sent(308));
		WaitFor(() => MainBaseBehaviour.procMgr.curProcID == eProcID.Map);
		// A defeat before level 20 costs no energy: the server gives it back.
		Assert.Equal(110, PlayerData.instance.ep);
		Assert.Equal(300, PlayerData.instance.bean);
		Shows(List + "/A_Item0/name", "Boss Cat Den");
	}

	[Fact]
	public void SettlementShowsResultLevelUpCardsAndHelperThenReturnsToSubZones()
	{
		ToSubZones();
		StartFight(BakeryRoof, Hana);
		WaitForSettlement();
		Shows(Settlement + "/Title", "Battle Results");
		// The settlement shows gold 120, XP 60 and level 2 for the win.
		Shows(Settlement + "/Victory/SettlementInfo/GoldNum", "120");
		Shows(Settlement + "/Victory/SettlementInfo/XPNum", "60");
		Shows(Settlement + "/Victory/SettlementInfo/LVNum", "2");
		Tap(Settlement);
		Shows(Settlement + "/Title", "Level up!");
		Shows(Settlement + "/Victory/LevelUpPersonalInfo/Level/NowValue", "1");
		Shows(Settlement + "/Victory/LevelUpPersonalInfo/Level/NextValue", "2");
		Tap(Settlement);
		Shows(Settlement + "/Title", "New Card");
		ShowsSprite(Settlement + "/Victory/GetCardInfo/CardIcon0/Icon", "cp004a");
		Tap(Settlement);
		Shows(Settlement + "/Title", "Helper Reward");
		Shows(FriendInfo + "/FriendInfo/FriendName", "Hana");
		Shows(FriendInfo + "/BeanInfo/BeanNum", "3 beans");
		Shows(FriendInfo + "/FriendTypeTitle", "Other Player");
		// For a passer-by the invite button sends command 319 with that player's ID.
		Tap(FriendInfo + "/BtnDecide");
		Assert.Equal("100014", Sent(319).Single().GetProperty("playerId").GetString());
		// The wave rewards stay in PlayerPrefs until the settlement is done. They are gone once
		// command 407 has gone out.
		Assert.True(PlayerPrefs.HasKey("waveRewards1"));
		Tap(MsgBox + "/Button1");

		WaitFor(() => MainBaseBehaviour.procMgr.curProcID == eProcID.Map);
		Assert.Single(Sent(407));
		Assert.False(PlayerPrefs.HasKey("waveRewards1"));
		// Gold goes from 5000 to 5120 with the 120 won. Beans go from 300 to 303 with the 3 from
		// the helper.
		Assert.Equal(5000 + 120, PlayerData.instance.gold);
		Assert.Equal(300 + 3, PlayerData.instance.bean);
		Assert.Equal(2, PlayerData.instance.level);
		// The new card brings the card count to 7.
		Assert.Equal(7, PlayerData.instance.pcMgr.GetPCCount());
		// Bakery Roof is passed now, so the Boss Cat Den opens above it.
		Shows(List + "/A_Item0/name", "Boss Cat Den");
		Shows(List + "/A_Item1/name", "Bakery Roof");

		// Inviting the passer-by did not add a friend, so three remain.
		Assert.Equal(3, PlayerData.instance.friendDataManager.Count);
		Tap(List + "/A_Item1");
		// In the next helper list this friend is listed exactly once.
		Assert.Single(Regex.Matches(Screen, "Friend_Name/Text \"Rin\""));
	}
}
