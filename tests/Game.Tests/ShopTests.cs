/*
 * Drives the shop screens of a logged-in game through taps and drags, then checks both the
 * requests the fixture server received and the player's data and on-screen text. Each test starts
 * from a quick login, calls Mark right before the action under test, and reads back only the
 * requests sent after that point with Sent, by command number. Message reads the current message
 * box, and DragKeyOntoBox and TapAlleyGate repeat gestures several tests need. Tests change
 * PlayerData fields directly to set up balances, limits and daily counts before tapping.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using EldaTor;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	const string Tabs = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Main_Bottom(Clone)/BtnGrp/";
	const string List = "/MainViewUI_V(Clone)/$1_Anchor/$1_Offset/";
	const string PopUp = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Shop_Center_PopUp(Clone)/";
	const string Info = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Shop_Info_PopUp(Clone)/InfoBoard/ContentPanel";
	const string Perf = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Shop_Center_Performance(Clone)/";
	const string Bar = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_Title(Clone)/TitleObj/";
	const string Msg = "/MsgBox_Center_Main(Clone)/PopUp/";
	const string Hud = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_UserInfo(Clone)/";

	// the shop's list after the store reply: gems first, the event, then stores 2 to 7
	const string BuyGems = List + "A_Item0", Event = List + "A_Item1", BeanDraw = List + "A_Item2", GemDraw = List + "A_Item3",
		BuyAp = List + "A_Item4", CardSpace = List + "A_Item5", EquipmentSpace = List + "A_Item6", FriendSpace = List + "A_Item7";

	public ShopTests(ServerFixture fixture) : base(fixture) { }


	/// <summary>
	/// Logs in and opens the shop tab, failing at once if the shop process is not reached.
	/// </summary>
	void OpenShop()
	{
		QuickLogin();
		Tap(Tabs + "14Main_Shop_Item");
		Assert.Equal(eProcID.Shop, MainBaseBehaviour.procMgr.curProcID);
	}

	/// <summary>
	/// Index into Fixture.Server.Requests at the last Mark; Sent skips everything before it, so a
	/// test must call Mark before the taps whose requests it checks, and each Mark forgets what
	/// came earlier.
	/// </summary>
	int _mark;
	void Mark() { _mark = Fixture.Server.Requests.Count; }
	/// <summary>
	/// The list holds every matching request in order, so Single asserts that exactly one was sent
	/// and Empty that none was.
	/// </summary>
	List<JsonElement> Sent(int cmd) { return Fixture.Server.Requests.Skip(_mark).Where(r => r.GetProperty("cmd").GetInt32() == cmd).ToList(); }
	/// <summary>
	/// Throws if the request has no data object, the key is missing or its value is not an integer.
	/// </summary>
	static int Data(JsonElement request, string key) { return request.GetProperty("data").GetProperty(key).GetInt32(); }

	/// <summary>
	/// Throws a NullReferenceException when no message box is open, because GameObject.Find returns
	/// null.
	/// </summary>
	string Message { get { return GameObject.Find(Msg + "Content").GetComponent<UILabel>().text; } }

	/// The player drags the key onto the box.
	void DragKeyOntoBox()
	{
		// An empty reply from the host means the drag reached both objects; the wait then lets the
		// reveal play out before the next check.
		Assert.Equal(string.Empty, Host.Do("drag " + Perf + "action1/key " + Perf + "action1/box"));
		Host.Do("wait 3");
	}

	/// The sub-zone "Alley Gate" in the adventure map's first zone.
	void TapAlleyGate()
	{
		Tap(Tabs + "12Main_Adventure_Item");
		Tap(List + "A_Item0");
		// Finds the first label reading "Alley Gate" and taps its parent's path, so the tap lands
		// on the list entry rather than its text; First throws if no such label is shown.
		Tap(Host.PathOf(Object.FindObjectsOfType<UILabel>().First(l => l.text == "Alley Gate").transform.parent));
	}

	[Fact]
	public void ShopTabOpensTheStoreWithItemInfoAndBackReturnsHome()
	{
		QuickLogin();
		Mark();
		Tap(Tabs + "14Main_Shop_Item");
		// Exactly one request with command 342 is sent on opening the shop tab.
		Assert.Single(Sent(342));
		Assert.Equal(eProcID.Shop, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(EquipmentSpace + "/Shop_FunctionName/Text \"Equipment Space\"", Screen);

		Tap(EquipmentSpace + "/Shop_FunctionIcon");
		Assert.Contains("\"Adds room for 5 more pieces of equipment.\"", Screen);
		// Tapping the info board closes it, which the missing description text confirms.
		Tap(Info);
		Assert.DoesNotContain("Adds room for", Screen);

		Tap(Bar + "Button_Left");
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
	}

	[Fact]
	public void NoApMessageBuyButtonOpensTheShop()
	{
		QuickLogin();
		PlayerData.instance.ep = 0;
		TapAlleyGate();
		Assert.Equal("Not enough AP.", Message);
		Tap(Msg + "Button2");
		Assert.Equal(eProcID.Shop, MainBaseBehaviour.procMgr.curProcID);
	}

	[Fact]
	public void WebDepositAndGemPackCancelledByTheStoreLeaveTheGems()
	{
		OpenShop();
		// the web view's token opens it; on its close the deposit and the mail are checked
		Mark();
		Assert.Contains(Bar + "Button_Right/Sprite [mycard]", Screen);
		Tap(Bar + "Button_Right");
		// The request with command 50 carries a data object with exactly one property, and that
		// property's value has command 63.
		Assert.Equal(63, Sent(50).Single().GetProperty("data").EnumerateObject().Single().Value.GetProperty("cmd").GetInt32());
		Assert.Single(Sent(455));
		Assert.Single(Sent(417));
		Assert.Equal(50, PlayerData.instance.ruby);
		// a deposit that brings an item and no gems tells where the item went
		string deposit = Path.Combine(System.AppContext.BaseDirectory, "replies", "455.json"), none = File.ReadAllText(deposit);
		// This reply carries an item (501) and data for the first deposit but leaves the gems at
		// 50, so the balance does not change and the game tells the player the item moved to the
		// mail.
		File.WriteAllText(deposit, "[{\"reply\": 456, \"status\": 0, \"data\": {\"gem\": 50, \"vipLevel\": 0, \"firstDepositIds\": {}, \"itemId\": 501, \"itemAmount\": 1, \"itemData\": {}, \"systemNoticeSent\": 1}}]");
		try { Tap(Bar + "Button_Right"); }
		finally { File.WriteAllText(deposit, none); }
		Assert.Contains(DefConst.DefString.HasMovedToMail, Message);
		Tap(Msg + "Button1");
		Mark();
		Tap(BuyGems);
		Assert.Single(Sent(57));
		Assert.Equal("Buy gems for the first time to get a bonus gift!", Message);
		Tap(Msg + "Button1");
		Assert.Contains(List + "A_Item0/Shop_BuyRubyInfo/AmountText", Screen);

		Tap(List + "A_Item0");
		List<JsonElement> actions = Sent(59);
		// Without a forced store success the purchase goes through protocols 1 then 3 and the gems
		// stay at 50, in contrast with the 1 then 2 of the next test.
		Assert.Equal(new[] { 1, 3 }, actions.Select(a => Data(a, "protocol")));
		Assert.Equal(1, Data(actions[0], "itemId"));
		Assert.Equal("T000001", actions[1].GetProperty("data").GetProperty("tradeId").GetString());
		Assert.Equal(50, PlayerData.instance.ruby);
	}

	[Fact]
	public void GemPackBoughtInTheStoreIsVerifiedAndTheDepositAddsTheGems()
	{
		OpenShop();
		Tap(BuyGems);
		Tap(Msg + "Button1");
		Mark();
		// Compared with the test above, this makes the store's purchase succeed, so the second
		// action is protocol 2 with the product id and the gems go from 50 to 110.
		GoogleIAB.TestSucceedNextPurchase();
		Tap(List + "A_Item0");
		List<JsonElement> actions = Sent(59);
		Assert.Equal(new[] { 1, 2 }, actions.Select(a => Data(a, "protocol")));
		Assert.Equal("T000001", actions[1].GetProperty("data").GetProperty("tradeId").GetString());
		Assert.Equal("gem_60", actions[1].GetProperty("data").GetProperty("productId").GetString());
		Assert.Equal(110, PlayerData.instance.ruby);
		Assert.Equal("Purchase complete. Thank you!", Message);
		Tap(Msg + "Button1");
		// The first Button1 closes the completion box, the second the box after it, which leaves
		// the first-purchase gift message on screen.
		Tap(Msg + "Button1");
		Assert.Equal("Thank you for your first purchase! Your bonus gift was sent to your mail.", Message);
	}

	[Fact]
	public void BeanDrawRevealsTheDrawnCardAndAddsItToTheCards()
	{
		OpenShop();
		Tap(BeanDraw);
		Mark();
		Tap(PopUp + "BtnArea/Type2_Btn1");
		JsonElement draw = Sent(337).Single();
		Assert.Equal(new[] { 1, 2, 1 }, new[] { Data(draw, "storeType"), Data(draw, "storeId"), Data(draw, "storeItemId") });
		// The draw started with 300 beans (see the refusal test), so 300 − 200 leaves 100.
		Assert.Equal(100, PlayerData.instance.bean);
		Assert.NotNull(PlayerData.instance.pcMgr.GetPC(101));

		DragKeyOntoBox();
		string screen = Screen;
		Assert.Contains(Perf + "action2/Card_show/Ribbon_Panel/Ribbon_anim/Label_CardName/Text \"Shadow\"", screen);
		Assert.Contains(Perf + "action2/card_head/card_head_1/Label_Lv/Text \"LV1\"", screen);
		// the draw's bonus card is shown once the reveal has ended
		Assert.Contains(PopUp + "BonusCardInfoBoard/CardInfo1/CardName \"Luna\"", screen);
		Tap(PopUp + "BonusCardInfoBoard/CardInfo1/CloseBtn");
		Assert.Contains(Perf + "againBtn/Label \"Draw again?\"", Screen);

		Tap(Perf + "action2/card_head/card_head_1");
		Assert.Equal(eProcID.CardList_ViewCardInfo, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains("CardInfo_Top_Name(Clone)/Ribbon_Panel/Label_CardName/Text \"Shadow\"", Screen);

		// Only the key goes back to its place when let go: a tapped button stays where it is.
		Tap(Bar + "Button_Left");
		// The local position is read before the tap and compared after it, so any movement of the
		// button on release fails the check.
		Transform again = GameObject.Find(Perf + "againBtn").transform;
		Vector3 at = again.localPosition;
		Tap(Perf + "againBtn");
		Assert.Equal(at, again.localPosition);
	}

	[Fact]
	public void DrawIsRefusedWithoutTheBeansOrTheCardSpace()
	{
		OpenShop();
		Mark();
		Tap(BeanDraw);
		Tap(PopUp + "BtnArea/Type2_Btn2");
		Assert.Equal("Not enough beans.", Message);
		Tap(Msg + "Button1");

		// One below the current number of cards, so the player already has more cards than space
		// and the draw is refused before any request with command 337.
		PlayerData.instance.cardLimit = PlayerData.instance.pcMgr.GetPCCount() - 1;
		Tap(BeanDraw);
		Tap(PopUp + "BtnArea/Type2_Btn1");
		Assert.Equal("Not enough card space.", Message);
		Assert.Empty(Sent(337));
		// Both refusals leave the starting 300 beans untouched.
		Assert.Equal(300, PlayerData.instance.bean);
	}

	[Fact]
	public void HeldBonusCardIsBoughtWithGemsOrGivenUp()
	{
		OpenShop();
		Mark();
		Tap(GemDraw);
		Assert.Contains(PopUp + "BonusCardInfoBoard/CardInfo2/Info/Name \"Luna\"", Screen);
		Tap(PopUp + "BtnArea/Type3_Btn1");
		JsonElement buy = Sent(343).Single();
		Assert.Equal(new[] { 1, 3, 6 }, new[] { Data(buy, "storeType"), Data(buy, "storeId"), Data(buy, "storeItemId") });
		Tap(Msg + "Button1");
		// The gem purchase costs 3: 50 − 3 = 47, and card 102 is added.
		Assert.Equal(47, PlayerData.instance.ruby);
		Assert.NotNull(PlayerData.instance.pcMgr.GetPC(102));

		Tap(Event);
		Tap(PopUp + "BtnArea/Type3_Btn3");
		Assert.Equal("Give up this bonus card?", Message);
		Tap(Msg + "Button1");
		JsonElement giveUp = Sent(347).Single();
		// Giving up the event's bonus card sends its store type 2 and store id 1 once, after the
		// confirmation box.
		Assert.Equal(new[] { 2, 1 }, new[] { Data(giveUp, "storeType"), Data(giveUp, "storeId") });

		// with no bonus card left, the draws open at once
		Tap(Event);
		Assert.DoesNotContain("BonusCardInfoBoard/CardInfo2", Screen);
		Assert.Contains(PopUp + "BtnArea/Type2_Btn1", Screen);
	}

	[Fact]
	public void BonusCardIsBoughtOnlyWithEnoughOfItsOwnCurrency()
	{
		OpenShop();
		// Two gems are too few for the 3-gem bonus card, so no request with command 343 goes out.
		PlayerData.instance.ruby = 2;
		Mark();
		Tap(GemDraw);
		Tap(PopUp + "BtnArea/Type3_Btn1");
		Assert.Equal("Not enough gems.", Message);
		Assert.Empty(Sent(343));
		Tap(Msg + "Button2");

		// the bean draw's bonus card costs 300 beans: 100 are too few, whatever the gems
		PlayerData.instance.ruby = 500;
		Tap(BeanDraw);
		Tap(PopUp + "BtnArea/Type2_Btn1");
		DragKeyOntoBox();
		Tap(PopUp + "BonusCardInfoBoard/CardInfo1/CloseBtn");
		Tap(Perf + "againBtn");
		Tap(PopUp + "BtnArea/Type3_Btn1");
		Assert.Equal("Not enough beans.", Message);
		Assert.Empty(Sent(343));
		Tap(Msg + "Button1");

		PlayerData.instance.bean = 800;
		PlayerData.instance.ruby = 50;
		Tap(Perf + "againBtn");
		Tap(PopUp + "BtnArea/Type3_Btn1");
		// With 800 beans the bonus card with store item 5 is bought: 800 − 300 = 500, which the
		// HUD shows too.
		Assert.Equal(5, Data(Sent(343).Single(), "storeItemId"));
		Tap(Msg + "Button1");
		Assert.Equal(500, PlayerData.instance.bean);
		Assert.Contains(Hud + "Bean/Text \"500\"", Screen);
		Assert.NotNull(PlayerData.instance.pcMgr.GetPC(102));
	}

	[Fact]
	public void BuyingApWithBeansFillsItAndCountsTowardTheDailyLimit()
	{
		OpenShop();
		PlayerData.instance.ep = 10;
		Mark();
		Tap(BuyAp);
		// Three bean purchases per day are left at the start, and the one made here sets the count
		// to 1.
		Assert.Contains(PopUp + "InfoBoard/Info/Label1 \"Left today: 3\"", Screen);
		Tap(PopUp + "BtnArea/Type1_Btn1");
		Assert.Equal(2, Data(Sent(336).Single(), "type"));
		Assert.Equal("AP is full.", Message);
		Assert.Equal(PlayerData.instance.epMax, PlayerData.instance.ep);
		// Filling AP with beans costs 200: 300 − 200 = 100.
		Assert.Equal(100, PlayerData.instance.bean);
		Assert.Equal(1, PlayerData.instance.buyEnergyCount_Bean);
	}

	[Fact]
	public void ApPurchaseRules()
	{
		OpenShop();
		Mark();
		// full AP is not bought
		Tap(BuyAp);
		Tap(PopUp + "BtnArea/Type1_Btn2");
		Assert.Equal("Your AP is full, so there is nothing to buy.", Message);
		Tap(Msg + "Button1");

		// with gems, no daily count
		PlayerData.instance.ep = 0;
		Tap(BuyAp);
		Tap(PopUp + "BtnArea/Type1_Btn2");
		Assert.Equal(1, Data(Sent(336).Single(), "type"));
		Tap(Msg + "Button1");
		// A gem purchase takes one gem (50 − 1 = 49) and leaves the daily bean count at 0.
		Assert.Equal(49, PlayerData.instance.ruby);
		Assert.Equal(PlayerData.instance.epMax, PlayerData.instance.ep);
		Assert.Equal(0, PlayerData.instance.buyEnergyCount_Bean);

		// the daily bean limit (3 at VIP 0)
		PlayerData.instance.ep = 0;
		// Setting the count to the limit of 3 and reopening the shop makes the bean button refuse;
		// the single request with command 336 is the earlier gem purchase.
		PlayerData.instance.buyEnergyCount_Bean = 3;
		Tap(Bar + "Button_Left");
		Tap(Tabs + "14Main_Shop_Item");
		Tap(BuyAp);
		Tap(PopUp + "BtnArea/Type1_Btn1");
		Assert.Equal("You cannot buy more AP with beans today.", Message);
		Assert.Single(Sent(336));
	}

	[Fact]
	public void CardEquipmentAndFriendSpaceGrowByFiveAndTakeThePrice()
	{
		OpenShop();
		Mark();
		Tap(CardSpace);
		Tap(PopUp + "BtnArea/Type1_Btn1");
		Assert.Equal("Space increased from 50 to 55.", Message);
		Tap(Msg + "Button1");
		Tap(EquipmentSpace);
		Tap(PopUp + "BtnArea/Type1_Btn2");
		Tap(Msg + "Button1");
		Tap(FriendSpace);
		Tap(PopUp + "BtnArea/Type1_Btn2");
		Tap(Msg + "Button1");

		Assert.Equal(new[] { 2, 1, 1 }, new[] { Data(Sent(338).Single(), "type"), Data(Sent(411).Single(), "type"), Data(Sent(339).Single(), "type") });
		// Card space was bought with beans (type 2), equipment and friend space with gems (type
		// 1); each limit grows by 5.
		Assert.Equal(new[] { 55, 35, 25 }, new[] { PlayerData.instance.cardLimit, PlayerData.instance.equipmentLimit, PlayerData.instance.friendLimit });
		// The card space took all 300 beans and the other two took one gem each: 50 − 2 = 48.
		Assert.Equal(0, PlayerData.instance.bean);
		Assert.Equal(48, PlayerData.instance.ruby);
		Assert.Equal(1, PlayerData.instance.buyCardlimitCount_Bean);
		Assert.Equal(1, PlayerData.instance.buyEquipmentLimitCount_Ruby);
	}

	[Fact]
	public void SpaceIsNotBoughtPastTheDailyCountOrWithoutTheBeans()
	{
		QuickLogin();
		PlayerData.instance.buyFriendlimitCount_Bean = 3;
		Tap(Tabs + "14Main_Shop_Item");
		Mark();
		Tap(FriendSpace);
		Assert.Contains(PopUp + "InfoBoard/Info/Label1 \"Left today: 0\"", Screen);
		Tap(PopUp + "BtnArea/Type1_Btn1");
		Assert.Equal("You cannot add more friend space with beans today.", Message);
		Tap(Msg + "Button1");

		// 299 is one bean below the card space's price of 300, so the purchase is refused and
		// neither space request is sent.
		PlayerData.instance.bean = 299;
		Tap(CardSpace);
		Tap(PopUp + "BtnArea/Type1_Btn1");
		Assert.Equal("Not enough beans.", Message);
		Assert.Empty(Sent(338).Concat(Sent(339)));
	}
}
