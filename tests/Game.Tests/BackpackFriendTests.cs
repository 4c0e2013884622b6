/*
 * UI tests for the backpack and the friend screens, run through taps against the shared test
 * server. They cover using items, listing and selling equipment, sorting and removing friends,
 * finding and inviting players, and accepting or deleting received invitations. Login records the
 * server's request count, and Sent returns only the data of later requests, or every request of a
 * private server. OtherServer points the game at such a server for the length of a using block and
 * points it back on Dispose. Refusals can therefore be tested while the shared server keeps its
 * normal replies.
 */
using System;
using System.Linq;
using EldaTor;
using UnityEngine;
using Xunit;

public class BackpackFriendTests : GameTest
{
	/// <summary>
	/// Unlike the adventure tests, these paths end in '/', so row and label names are appended
	/// directly.
	/// </summary>
	const string List = "/MainViewUI_V(Clone)/$1_Anchor/$1_Offset/";
	const string Box = "/MsgBox_Center_Main(Clone)/PopUp/";
	const string MainPage = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/MainPage_Bottom(Clone)/BtnGrp/";
	const string TitleBar = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_Title(Clone)/TitleObj/";
	const string Gold = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_UserInfo(Clone)/Gold/Text";
	const string Perf = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Shop_Center_Performance(Clone)/";
	const string Sort = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Friend_Center_Filter(Clone)/";
	const string Find = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Friend_Top(Clone)/Friend_Item_FindFriendItem/";
	const string CardName = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/CardInfo_Top_Name(Clone)/Ribbon_Panel/Label_CardName/Text";

	public BackpackFriendTests(ServerFixture fixture) : base(fixture) { }

	/// A server that answers as the shared one except for the given commands; the game is pointed at
	/// it while it lasts.
	sealed class OtherServer : OwnServer
	{
		public OtherServer(params (int cmd, string json)[] replies) : base(replies)
		{
			// From here on the game sends its requests to this server.
			MainBaseBehaviour.netMgr.SetGameServerURL(Url);
		}

		public override void Dispose()
		{
			// The shared server's address is restored before the private server is disposed.
			MainBaseBehaviour.netMgr.SetGameServerURL("http://127.0.0.1:" + ServerFixture.Port + "/");
			base.Dispose();
		}
	}

	/// <summary>
	/// Request count seen at login; Sent skips everything before it.
	/// </summary>
	int _mark;

	void Login()
	{
		QuickLogin();
		_mark = Fixture.Server.Requests.Count;
	}

	/// The data of each request of that command sent since the login.
	string[] Sent(int cmd, GameServer.Server server = null)
	{
		// A private server exists only inside its using block, so all of its requests count. The
		// data comes back as raw JSON text and is compared as exact strings.
		return (server == null ? Fixture.Server.Requests.Skip(_mark) : server.Requests)
			.Where(r => r.GetProperty("cmd").GetInt32() == cmd).Select(r => r.GetProperty("data").GetRawText()).ToArray();
	}

	/// The names the list shows, top to bottom, read from the label under each row.
	string[] Rows(string label)
	{
		string screen = Screen;
		// Rows 0 to 19 are probed, and rows whose label is not on screen are skipped. Each label's
		// text runs up to the next double quote. For example, a dump line ending in
		// A_Item1/NameText "Card Pack" yields Card Pack.
		return Enumerable.Range(0, 20).Select(i => List + "A_Item" + i + "/" + label + " \"")
			.Where(p => screen.Contains(p))
			.Select(p => screen.Substring(screen.IndexOf(p) + p.Length).Split('"')[0]).ToArray();
	}

	void OpenItems()
	{
		Tap(MainPage + "Btn_Backpack");
		// Row 0 of the backpack menu is Items.
		Tap(List + "A_Item0");
	}

	void OpenFriends(string page)
	{
		Tap(MainPage + "Btn_Friend");
		Tap(List + page);
	}

	// ---- use an item ----

	[Fact]
	public void CardPackFromTheBackpackIsUsedAndItsCardRevealed()
	{
		Login();
		Tap(MainPage + "Btn_Backpack");
		Assert.Equal(new[] { "Items", "Equipment", "Sell Equipment" }, Rows("Text"));
		Tap(List + "A_Item0");
		Assert.Equal(new[] { "Draw Ticket", "Card Pack", "Catnip Tea", "Fire Orb", "Treasure Chest", "Lucky Bag", "Star Fragment" }, Rows("NameText"));

		Tap(List + "A_Item1");
		Assert.Contains(Box + "Title \"Card Pack\"", Screen);
		Tap(Box + "Button1");
		// Using the card pack sends one command 425 for item 401 with amount 1. The only pack is
		// then gone, and the card count rises to 7.
		Assert.Equal(new[] { "{\"itemId\":401,\"itemAmount\":1}" }, Sent(425));
		Assert.Null(PlayerData.instance.backpackMgr.GetItem(401));
		Assert.Equal(7, PlayerData.instance.pcMgr.GetPCCount());
		Assert.Contains(TitleBar + "Title/Text \"Card Pack\"", Screen);

		// Dragging the key onto the box starts the reveal, and the wait lets it finish before the
		// card name is read.
		Assert.Equal(string.Empty, Host.Do("drag " + Perf + "action1/key " + Perf + "action1/box"));
		Host.Do("wait 3");
		Assert.Contains(Perf + "action2/Card_show/Ribbon_Panel/Ribbon_anim/Label_CardName/Text \"Tabby\"", Screen);

		Tap(Perf + "action2/card_head/card_head_1");
		Assert.Equal(eProcID.CardList_ViewCardInfo, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(CardName + " \"Tabby\"", Screen);
		Tap(TitleBar + "Button_Left");
		// Two backs return to the item list, where the used pack's row is gone and the rows below
		// move up one.
		Tap(TitleBar + "Button_Left");
		Assert.Equal(new[] { "Draw Ticket", "Catnip Tea", "Fire Orb", "Treasure Chest", "Lucky Bag", "Star Fragment" }, Rows("NameText"));

		// Using another item after it leaves the card collection as it was.
		int met = PlayerData.instance.CardCollectionList.Count;
		PlayerData.instance.ep = 0;
		// Row 1 is now the Catnip Tea, so energy goes from 0 to 30. The new card was already
		// counted in the collection.
		Tap(List + "A_Item1");
		Tap(Box + "Button1");
		Assert.Equal(30, PlayerData.instance.ep);
		Assert.Equal(met, PlayerData.instance.CardCollectionList.Count);
	}

	[Fact]
	public void APotionRestoresAp()
	{
		Login();
		PlayerData.instance.ep = 0;
		OpenItems();
		Tap(List + "A_Item2");
		Tap(Box + "Button1");
		// The Catnip Tea is item 501. Using one takes the stack from 3 to 2.
		Assert.Equal(new[] { "{\"itemId\":501,\"itemAmount\":1}" }, Sent(425));
		Assert.Equal(30, PlayerData.instance.ep);
		Assert.Contains(Box + "Content \"AP +30\"", Screen);
		Assert.Contains(List + "A_Item2/AmountText \"2 pcs\"", Screen);
	}

	[Fact]
	public void ItemsThatCannotBeUsedNowGiveTheirMessageAndSendNothing()
	{
		Login();
		OpenItems();
		// The draw ticket's box has only Close.
		Tap(List + "A_Item0");
		// The draw ticket's box only has Close, so Button1 closes it.
		Tap(Box + "Button1");
		// AP is full.
		Tap(List + "A_Item2");
		// Energy is full at login, so the tea is refused.
		Tap(Box + "Button1");
		Assert.Contains(Box + "Title \"AP is already full.\"", Screen);
		Tap(Box + "Button1");
		// No room for the pack's card: the box offers more space.
		PlayerData.instance.cardLimit = PlayerData.instance.pcMgr.GetPCCount();
		Tap(List + "A_Item1");
		Tap(Box + "Button1");
		Assert.Contains(Box + "Title \"Your card space is full.\"", Screen);
		Assert.Contains(Box + "Button1/Label \"Add Space\"", Screen);
		// Button2 closes the box without adding space.
		Tap(Box + "Button2");
		Assert.Empty(Sent(425));
		Assert.Equal(3u, PlayerData.instance.backpackMgr.GetItem(501).amount);
	}

	[Fact]
	public void ChestAndLuckyBagGiveWhatTheyHold()
	{
		Login();
		OpenItems();
		// Row 4 is the Treasure Chest, item 701. It gives 1000 gold (5000 becomes 6000), 100 beans
		// (300 becomes 400) and a card.
		Tap(List + "A_Item4");
		Tap(Box + "Button1");
		Assert.Contains(Box + "Content \"Gold * 1000\nBeans * 100\nTabby * 1\n\"", Screen);
		Assert.Equal(6000, PlayerData.instance.gold);
		Assert.Contains(Gold + " \"6000\"", Screen);
		Assert.Equal(400, PlayerData.instance.bean);
		Assert.Equal(7, PlayerData.instance.pcMgr.GetPCCount());
		Assert.Null(PlayerData.instance.backpackMgr.GetItem(701));
		Tap(Box + "Button1");

		// With the chest gone, row 4 is now the Lucky Bag, item 801.
		Tap(List + "A_Item4");
		Assert.Contains(Box + "Title \"Lucky Bag\"", Screen);
		Tap(Box + "Button1");
		Assert.Contains(Box + "Content \"Tabby * 1\n\"", Screen);
		Assert.Equal(new[] { "{\"itemId\":701,\"itemAmount\":1}", "{\"itemId\":801,\"itemAmount\":1}" }, Sent(425));
		Assert.Null(PlayerData.instance.backpackMgr.GetItem(801));
		Tap(TitleBar + "Button_Left");
		Tap(TitleBar + "Button_Left");
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(Gold + " \"6000\"", Screen);
	}

	[Fact]
	public void UseRefusedByTheServerShowsItsCodeAndKeepsTheItem()
	{
		Login();
		OpenItems();
		// This server refuses command 425 with status 425003. The Star Fragment in row 6 keeps all
		// 5.
		using (new OtherServer((425, "[{\"reply\": 426, \"status\": 425003}]")))
		{
			Tap(List + "A_Item6");
			Tap(Box + "Button1");
			Assert.Contains(Box + "Content \"Error Code : 425003\"", Screen);
			Assert.Equal(5u, PlayerData.instance.backpackMgr.GetItem(901).amount);
		}
	}

	// ---- equipment ----

	[Fact]
	public void EquipmentListShowsOwnersAndSellingAWornPieceTakesItOffFirst()
	{
		Login();
		Tap(MainPage + "Btn_Backpack");
		Tap(List + "A_Item1");
		Assert.Equal(new[] { "Claw Glove", "Fluffy Vest", "Bell Collar" }, Rows("NameText"));
		string screen = Screen;
		// A worn piece shows its owner's sprite, and a piece nobody wears shows an empty sprite
		// name.
		Assert.Contains(List + "A_Item0/WearingIconGrp/Icon [cp001a]", screen);
		Assert.Contains(List + "A_Item1/WearingIconGrp/Icon []", screen);
		Assert.Contains(List + "A_Item2/InfoText2 \"Holy Light [00ffff]+1\"", screen);
		// A tap on a row's equipment icon does nothing.
		eProcID backpack = MainBaseBehaviour.procMgr.curProcID;
		Tap(List + "A_Item0/EquipmentIconGrp");
		Assert.Equal(backpack, MainBaseBehaviour.procMgr.curProcID);
		Assert.Empty(Sent(30));
		// A long press on the owner's icon shows the owner.
		Assert.Equal(string.Empty, Host.Do("press " + List + "A_Item0/WearingIconGrp 1"));
		Assert.Equal(eProcID.CardInfo_IconLongPress, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(CardName + " \"Tabby\"", Screen);
		Tap(TitleBar + "Button_Left");
		Tap(TitleBar + "Button_Left");

		// Row 2 of the backpack menu is Sell Equipment. Its row 0 is the worn Claw Glove.
		Tap(List + "A_Item2");
		Tap(List + "A_Item0");
		Assert.Contains(Box + "Content \"Sell this equipment for 200 gold?\n\"", Screen);
		Tap(Box + "Button1");
		// Selling a worn piece sends command 445, which clears card 1's weapon, and then the sale
		// as command 453. Gold goes from 5000 to 5200.
		Assert.Equal(new[] { "{\"data\":{\"1\":0}}" }, Sent(445));
		Assert.Equal(new[] { "{\"equipmentUid\":1}" }, Sent(453));
		Assert.Equal(0, PlayerData.instance.pcMgr.GetPC(1).weapon);
		Assert.Equal(5200, PlayerData.instance.gold);
		Assert.Null(PlayerData.instance.equipmentMgr.GetEquipment(1));
		screen = Screen;
		Assert.Contains(Box + "Content \"Sold! You got 200 gold.\n\"", screen);
		Assert.Contains(Gold + " \"5200\"", screen);
		Assert.Equal(new[] { "Fluffy Vest", "Bell Collar" }, Rows("NameText"));
	}

	[Fact]
	public void SellingAFreePieceSendsOnlyTheSaleAndRarePiecesWarn()
	{
		Login();
		Tap(MainPage + "Btn_Backpack");
		Tap(List + "A_Item2");
		// Row 2 is the rare piece for 500 gold, and Button2 cancels its sale.
		Tap(List + "A_Item2");
		Assert.Contains(Box + "Content \"Sell this equipment for 500 gold?\n\n\nIt is rare equipment.\"", Screen);
		Tap(Box + "Button2");
		Assert.Empty(Sent(453));
		// The unworn Fluffy Vest sells with command 453 alone, which leaves 2 of the 3 pieces.
		Tap(List + "A_Item1");
		Tap(Box + "Button1");
		Assert.Empty(Sent(445));
		Assert.Equal(new[] { "{\"equipmentUid\":2}" }, Sent(453));
		Assert.Equal(2, PlayerData.instance.equipmentMgr.GetEquipmentList().Count);
	}

	// ---- friend list ----

	[Fact]
	public void FriendListFromTheMainPageSortsAsChosenAndDeletesAfterAsking()
	{
		Login();
		OpenFriends("A_Item0");
		Assert.Contains(TitleBar + "Title/Text \"Friend List\"", Screen);
		// By default the order is Mika, Rin, Tomo. Sorting by level gives Rin, Mika, Tomo.
		Assert.Equal(new[] { "Mika", "Rin", "Tomo" }, Rows("Friend_Name/Text"));
		Tap(TitleBar + "Button_Right");
		Tap(Sort + "SortGrp/Level");
		Tap(Sort + "ConfirmBtn");
		Assert.Equal(new[] { "Rin", "Mika", "Tomo" }, Rows("Friend_Name/Text"));

		// After the level sort, row 1 is Mika. Button1 asks for removal and Button2 confirms it.
		Tap(List + "A_Item1");
		Assert.Contains(Box + "Content \"Mika\nID: 100002\"", Screen);
		Tap(Box + "Button1");
		Assert.Contains(Box + "Content \"Remove friend Mika ?\"", Screen);
		Tap(Box + "Button2");
		Assert.Equal(new[] { "{\"playerId\":\"100002\"}" }, Sent(321));
		Assert.Contains(Box + "Content \"Friend removed.\"", Screen);
		Tap(Box + "Button1");
		Assert.Equal(new[] { "Rin", "Tomo" }, Rows("Friend_Name/Text"));
		Assert.Null(PlayerData.instance.friendDataManager.GetFriendData("100002"));
	}

	[Fact]
	public void ChosenOrderStaysAndACancelledOrRefusedDeleteKeepsTheFriend()
	{
		Login();
		OpenFriends("A_Item0");
		Tap(TitleBar + "Button_Right");
		Tap(Sort + "SortGrp/Closeness");
		Tap(Sort + "ConfirmBtn");
		// The list is left and reopened to show that the closeness order is kept.
		Tap(TitleBar + "Button_Left");
		Tap(TitleBar + "Button_Left");
		OpenFriends("A_Item0");
		Assert.Equal(new[] { "Rin", "Mika", "Tomo" }, Rows("Friend_Name/Text"));

		Tap(List + "A_Item2");
		Tap(Box + "Button1");
		// The second Button1 cancels the removal, so no request is sent.
		Tap(Box + "Button1");
		Assert.Empty(Sent(321));
		using (OtherServer other = new OtherServer((321, "[{\"reply\": 3211, \"status\": 321001}]")))
		{
			Tap(List + "A_Item2");
			Tap(Box + "Button1");
			Tap(Box + "Button2");
			// The refused removal reaches only the private server, and the list keeps all three
			// friends.
			Assert.Single(Sent(321, other.Server));
			Assert.Contains(Box + "Content \"That player is not your friend.\"", Screen);
		}
		Assert.Equal(new[] { "Rin", "Mika", "Tomo" }, Rows("Friend_Name/Text"));
	}

	// ---- find and invite ----

	[Fact]
	public void APlayerFoundByIdIsInvited()
	{
		Login();
		OpenFriends("A_Item1");
		// The player's own ID, 100001, is shown above the search field.
		Assert.Contains(Find + "Player_UID/Text \"100001\"", Screen);
		Host.Do("type " + Find + "FriendUID_Input 100050");
		Tap(Find + "FindFriend_Btn");
		Assert.Equal(new[] { "{\"playerId\":\"100050\"}" }, Sent(330));
		Assert.Contains(Box + "Content \"Kuro\nPlayer ID :100050\"", Screen);
		Tap(Box + "Button1");
		Assert.Equal(new[] { "{\"playerId\":\"100050\"}" }, Sent(319));
		Assert.Contains(Box + "Content \"Invitation sent.\"", Screen);
	}

	[Fact]
	public void NoIdAnUnknownIdOrAFullListGiveTheirMessages()
	{
		Login();
		OpenFriends("A_Item1");
		Tap(Find + "FindFriend_Btn");
		Assert.Contains(Box + "Content \"Please enter a player ID.\"", Screen);
		Tap(Box + "Button1");
		// A reply with player ID "0" and an empty nickname means no player was found. The box then
		// has only Button1.
		using (OtherServer other = new OtherServer((330, "[{\"reply\": 331, \"status\": 0, \"playerId\": \"0\", \"nickname\": \"\"}]")))
		{
			Host.Do("type " + Find + "FriendUID_Input 999999");
			Tap(Find + "FindFriend_Btn");
			Assert.Contains(Box + "Content \"No player was found with this ID.\"", Screen);
			Assert.DoesNotContain(Box + "Button2", Screen);
			Tap(Box + "Button1");
		}
		// Three friends against a limit of 3 fill the list, so the search is refused before any
		// request. The earlier 330 request went to the private server, so the shared server has
		// none.
		PlayerData.instance.friendDataManager.Limit = 3;
		Host.Do("type " + Find + "FriendUID_Input 100050");
		Tap(Find + "FindFriend_Btn");
		Assert.Contains(Box + "Content \"Your friend list is full.\"", Screen);
		Assert.Contains(Box + "Button1/Label \"Add Space\"", Screen);
		Assert.Empty(Sent(330));
		Assert.Empty(Sent(319));
	}

	// ---- received invitations ----

	[Fact]
	public void InvitationsAreAcceptedDeletedAndShowTheInvitersCard()
	{
		Login();
		OpenFriends("A_Item2");
		Assert.Equal(new[] { "Aki", "Nao", "Emi" }, Rows("Friend_Name/Text"));
		// Tapping the inviter's card icon sends command 328 and opens that player's card.
		Tap(List + "A_Item0/Friend_Card_Icon");
		Assert.Equal(new[] { "{\"playerId\":\"100021\"}" }, Sent(328));
		Assert.Equal(eProcID.CardList_ViewCardInfo, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(CardName + " \"Luna\"", Screen);
		Tap(TitleBar + "Button_Left");

		Tap(List + "A_Item0");
		Tap(Box + "Button1");
		// Accepting sends command 320 and adds the inviter as a friend.
		Assert.Equal(new[] { "{\"playerId\":\"100021\"}" }, Sent(320));
		Assert.Contains(Box + "Content \"Aki is now your friend.\"", Screen);
		Tap(Box + "Button1");
		Assert.Equal("Aki", PlayerData.instance.friendDataManager.GetFriendData("100021").nickname);
		Assert.Equal(new[] { "Nao", "Emi" }, Rows("Friend_Name/Text"));

		Tap(List + "A_Item0");
		// Button2 asks before deleting, and Button2 of that box confirms it.
		Tap(Box + "Button2");
		Assert.Contains(Box + "Content \"Delete this invitation?\"", Screen);
		Tap(Box + "Button2");
		Assert.Equal(new[] { "Emi" }, Rows("Friend_Name/Text"));
		// The deletes go to the server once the screen is left.
		Assert.Empty(Sent(326));
		Tap(TitleBar + "Button_Left");
		Tap(TitleBar + "Button_Left");
		// On leaving, command 326 lists both the accepted and the deleted invitation. The badge
		// then counts the one invitation left.
		Assert.Equal(new[] { "{\"playerIds\":{\"0\":\"100021\",\"1\":\"100022\"}}" }, Sent(326));
		Assert.Contains(MainPage + "Btn_Friend/Badge/Num \"1\"", Screen);
	}

	[Fact]
	public void AcceptingNeedsRoomAndAMissingInvitationIsDropped()
	{
		Login();
		OpenFriends("A_Item2");
		// With three friends and a limit of 3, accepting is refused before any request, and
		// Button2 closes the box.
		PlayerData.instance.friendLimit = 3;
		Tap(List + "A_Item0");
		Assert.Contains(Box + "Content \"Your friend list is full.\"", Screen);
		Tap(Box + "Button2");
		Assert.Empty(Sent(320));
		PlayerData.instance.friendLimit = 20;
		// The server's status 320003 drops that invitation from the list and does not add the
		// inviter as a friend.
		using (new OtherServer((320, "[{\"reply\": 3201, \"status\": 320003}]")))
		{
			Tap(List + "A_Item1");
			Tap(Box + "Button1");
			Assert.Contains(Box + "Content \"The invitation was not found.\"", Screen);
			Tap(Box + "Button1");
		}
		Assert.Equal(new[] { "Aki", "Emi" }, Rows("Friend_Name/Text"));
		Assert.Null(PlayerData.instance.friendDataManager.GetFriendData("100022"));
	}
}
