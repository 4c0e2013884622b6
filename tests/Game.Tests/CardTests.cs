using System.Linq;
using System.Text.Json;
using EldaTor;
using UnityEngine;
using Xunit;
using static DefConst;

/// The card menu and what it leads to: the card list and details, upgrade, evolution, skills, lock,
/// sale, decks and equipment. The new player owns cards 1-6 (1-3 in a team, 1 locked and wearing
/// weapon 1; 6 a Biscuit at its level cap, 5 a Biscuit of the same rarity; 4 and 6 share skill 10).
public class CardTests : GameTest
{
	const string Top = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top";
	const string Bottom = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom";
	const string CardMenuBtn = Bottom + "/MainPage_Bottom(Clone)/BtnGrp/Btn_CardMenu";
	const string Menu = "/MainViewUI_V(Clone)/$1_Anchor/$1_Offset/A_Item";
	const string TitleLeft = Top + "/Main_Top_Title(Clone)/TitleObj/Button_Left";
	const string TitleRight = Top + "/Main_Top_Title(Clone)/TitleObj/Button_Right";
	const string ListOK = Bottom + "/CheckList_Bottom(Clone)/Btn_OK";
	const string Amount = Bottom + "/CheckList_Top_AmountPanel(Clone)/Label_CardAmount/Text";
	const string Center = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/CardInfo_Center_Card(Clone)";
	const string Slot = Center + "/Material_Grp/LeftMaterial_Panel/MaterialIcon0";
	const string Decide = Bottom + "/CardInfo_Bottom(Clone)/BottomUpgrade/Btn_OK";
	const string Data = Bottom + "/CardInfo_Bottom_Data(Clone)";
	const string MsgBox = "/MsgBox_Center_Main(Clone)/PopUp";
	const string Team = Bottom + "/TeamDeploy_Bottom_SmallCard(Clone)";
	const string Gold = Top + "/Main_Top_UserInfo(Clone)/Gold/Text";

	const int VIEW = 0, TEAM = 1, LEVEL_UP = 2, EVOLVE = 3, LEARN = 4, SKILL_UP = 5, SELL = 6, LOCK = 7;

	readonly int _earlierRequests;

	public CardTests(ServerFixture fixture) : base(fixture)
	{
		_earlierRequests = fixture.Server.Requests.Count;
	}

	static PC Card(uint uid) { return PlayerData.instance.pcMgr.GetPC(uid); }

	JsonElement[] Sent(int cmd)
	{
		return Fixture.Server.Requests.Skip(_earlierRequests).Where(r => r.GetProperty("cmd").GetInt32() == cmd).Select(r => r.GetProperty("data")).ToArray();
	}

	/// A tap on the object as the host makes it; a message that closes itself within a second or
	/// two is still shown when the tap returns without the host's two seconds.
	void Tap(GameObject go, bool settle = true)
	{
		Assert.NotNull(go);
		Assert.DoesNotContain(go.transform.root.GetComponentsInChildren<UICamera>(), c => c.eventReceiverMask == 0);
		Collider collider = go.GetComponent<Collider>();
		Assert.True(collider == null || collider.enabled);
		UICamera.Notify(go, "OnPress", true);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
		if (settle)
			Host.Settle();
		else
			Host.Frames(3);
	}

	/// A tap on the shown object at the path; a hidden screen of the same kind may hold another.
	void Click(string path, bool settle = true)
	{
		Tap(Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.activeInHierarchy && Host.PathOf(t) == path).Select(t => t.gameObject).FirstOrDefault(), settle);
	}

	/// The card list's item that shows the card, null when none does.
	static GameObject Shown(uint uid)
	{
		return Object.FindObjectsOfType<KeyDataScript>().Where(k => k.gameObject.activeInHierarchy && k.key == (int)uid && k.transform.parent.name == "ScrollView").Select(k => k.gameObject).FirstOrDefault();
	}

	void TapCard(uint uid, bool settle = true)
	{
		Tap(Shown(uid), settle);
	}

	void OpenMenu(int item)
	{
		QuickLogin();
		Host.Do("click " + CardMenuBtn);
		Host.Do("click " + Menu + item);
	}

	/// From the menu entry, the card's page of that function with the materials chosen and confirmed.
	void ChooseMaterials(int item, uint card, params uint[] materials)
	{
		OpenMenu(item);
		TapCard(card);
		Host.Do("click " + Slot);
		foreach (uint m in materials)
			TapCard(m);
		Click(ListOK);
	}

	[Fact]
	public void CardMenuOpensFromMainPageWithItsFunctions()
	{
		QuickLogin();
		Host.Do("click " + CardMenuBtn);
		Assert.Equal(eProcID.CardMenu, MainBaseBehaviour.procMgr.curProcID);
		string screen = Screen;
		string[] names = { "View Cards", "Team", "Level Up", "Evolve", "Learn Skill", "Skill Up", "Sell Cards", "Lock Cards" };
		for (int i = 0; i < names.Length; i++)
			Assert.Contains(Menu + i + "/Text \"" + names[i] + "\"", screen);
	}

	[Fact]
	public void CardListShowsEveryCardAndACardOpensItsDetails()
	{
		OpenMenu(VIEW);
		Assert.Contains(Amount + " \"6/50\"", Screen);
		for (uint uid = 1; uid <= 6; uid++)
			Assert.NotNull(Shown(uid));

		TapCard(1);
		Assert.Equal(eProcID.CardInfo, MainBaseBehaviour.procMgr.curProcID);
		string screen = Screen;
		Assert.Contains(Center + "/BaseInfo_LeftData/Label_LV_Num/Text \"5\"", screen);
		Assert.Contains(Center + "/BaseInfo_LeftData/Label_AC_Num/Text \"500\"", screen);
		Assert.Contains(Center + "/BaseInfo_LeftData/Label_AK_Num/Text \"186\"", screen);   // 156 and the weapon's 30
		Assert.Contains(Data + "/BaseInfo/SkillData/Label_NSkill_Name/Text \"Scratch\"", screen);
		Assert.Contains(Data + "/BaseInfo/SkillData/Label_SSkill_Name/Text \"Double Claw\"", screen);
		Assert.Contains(Center + "/BaseInfo_RightBtn/Botton_Weapon/Icon [equip_claw]", screen);
		Assert.Contains(Data + "/ExpData/Label_Exp/Text \"XP 0/200\"", screen);

		// A swipe to the left shows the list's next card.
		Assert.Equal(string.Empty, Host.Do("drag " + Center + "/Sprite_Card -200,0"));
		Assert.Contains("CardInfo_Top_Name(Clone)/Ribbon_Panel/Label_CardName/Text \"Whiskers\"", Screen);
	}

	[Fact]
	public void SortByHealthOrdersTheListAndShowsHealth()
	{
		OpenMenu(VIEW);
		Host.Do("click " + TitleRight);
		const string Sort = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/CheckList_Center_Sort(Clone)";
		Host.Do("click " + Sort + "/SortGrp/HP");
		Host.Do("click " + Sort + "/ConfirmBtn");
		string[] shown = Screen.Split('\n').Where(l => l.Contains("/Card_Text_LevelHpAtk")).Select(l => l.Substring(l.IndexOf('"'))).ToArray();
		Assert.Equal(new[] { "\"500\"", "\"430\"", "\"420\"", "\"335\"", "\"320\"", "\"200\"" }, shown.Select(s => s.Trim()));
		Assert.Equal("2", PlayerPrefsManager.GetPlayerPrefsData(FILTER_SORT_CARDLIST));
	}

	[Fact]
	public void UpgradeTakesTheMaterialsAndGoldAndRaisesTheChosenCardAsTheReplySays()
	{
		ChooseMaterials(LEVEL_UP, 1, 4);
		Assert.Contains(Data + "/UpgradeInfo/Label_LV/Text \"LV5 > LV7\"", Screen);
		Click(Decide);
		Host.Do("wait 3");

		Assert.Equal("{\"cards\":{\"0\":1,\"1\":4}}", Sent(309).Single().GetRawText());
		Assert.Equal(7, Card(1).level);
		Assert.Equal(940, Card(1).exp);
		Assert.Null(Card(4));
		Assert.Equal(3600, PlayerData.instance.gold);
		string screen = Screen;
		Assert.Contains(Gold + " \"3600\"", screen);
		Assert.Contains(Data + "/ExpData/Label_Exp/Text \"XP 100/280\"", screen);
		Assert.Contains(Slot + "/Sprite_Icon/Label_CardLV \"\"", screen);

		// Another card with two materials: that card changes and both materials go.
		Click(TitleLeft);
		TapCard(3);
		Host.Do("click " + Slot);
		TapCard(5);
		TapCard(6);
		Click(ListOK);
		Click(Decide);
		Host.Do("wait 3");
		Assert.Equal("{\"cards\":{\"0\":3,\"1\":6,\"2\":5}}", Sent(309).Last().GetRawText());
		Assert.Equal(7, Card(3).level);
		Assert.Null(Card(5));
		Assert.Null(Card(6));
		Assert.NotNull(Card(2));
	}

	[Fact]
	public void MaterialRulesOfTheUpgrade()
	{
		// Nothing chosen: the decide button is off, and no request goes.
		OpenMenu(LEVEL_UP);
		TapCard(1);
		Assert.Equal("disabled: " + Decide, Host.Do("click " + Decide));
		Assert.Empty(Sent(309));

		// A card in a team is refused as material.
		Host.Do("click " + Slot);
		TapCard(2, false);
		Assert.Contains(MsgBox + "/Content \"" + DefString.CantSelectBecauseInUse + "\"", Screen);
		Assert.Contains("\"Selected 0/6\"", Screen);

		// A card at its level cap offers the evolution instead.
		Click(TitleLeft);
		Click(TitleLeft);
		TapCard(6, false);
		Assert.Contains(MsgBox + "/Content \"" + DefString.Msg_ReachLevelLimit + "\"", Screen);
		Host.Do("click " + MsgBox + "/Button1");
		Assert.Contains(Top + "/Main_Top_Title(Clone)/TitleObj/Title/Text \"" + DefString.CardEvolution + "\"", Screen);
	}

	[Fact]
	public void EvolutionAtTheLevelCapRaisesTheRarityAndTheListShowsIt()
	{
		ChooseMaterials(EVOLVE, 6, 5);
		Click(Decide);
		Host.Do("wait 3");

		Assert.Equal("{\"cards\":{\"0\":6,\"1\":5}}", Sent(311).Single().GetRawText());
		Assert.Equal(2, Card(6).nowRare);
		Assert.Equal(368, Card(6).hp);
		Assert.Null(Card(5));
		Assert.Equal(4500, PlayerData.instance.gold);

		Click(TitleLeft);
		Assert.Equal(eProcID.CheckList, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(Amount + " \"5/50\"", Screen);
		Assert.Equal("small_red_num2", Shown(6).transform.Find("Card_Star/Card_Text_Star").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void RulesOfTheEvolution()
	{
		// Only a card of the same kind and rarity is offered as material.
		OpenMenu(EVOLVE);
		TapCard(5);
		Host.Do("click " + Slot);
		Assert.Contains(Amount + " \"1/50\"", Screen);

		// Below the level cap the evolution is refused.
		TapCard(6);
		Click(ListOK);
		Click(Decide, false);
		Assert.Contains(MsgBox + "/Content \"" + DefString.LevelNotEnough + "\"", Screen);
		Assert.Empty(Sent(311));
	}

	[Fact]
	public void LearningASkillFromAMaterialCardGivesTheCardItsSkill()
	{
		ChooseMaterials(LEARN, 3, 4);
		Assert.Contains(Data + "/SkillLearnInfo/Label_SkillName/Text \"Purr Heal LV1\"", Screen);
		Click(Decide);
		Host.Do("wait 3");

		Assert.Equal("{\"cards\":{\"0\":3,\"1\":4}}", Sent(340).Single().GetRawText());
		Assert.Equal(10, Card(3).skill02);
		Assert.Equal(0, Card(5).skill02);
		Assert.Null(Card(4));
		Assert.Equal(4000, PlayerData.instance.gold);

		Click(TitleLeft);
		Click(TitleLeft);
		Host.Do("click " + Menu + VIEW);
		TapCard(3);
		Assert.Contains(Data + "/BaseInfo/SkillData/Label_SSkill_Name/Text \"Purr Heal\"", Screen);
		Assert.Contains(Data + "/BaseInfo/SkillData/Label_SSkill_LV/Text \"LV1\"", Screen);
	}

	[Fact]
	public void SkillUpgradeRaisesTheSkillLevelAndUsesTheMaterial()
	{
		ChooseMaterials(SKILL_UP, 4, 6);
		Assert.Contains(Data + "/SkillUpgradeInfo/Label_SuccessRate/Text \"Success rate 50.00%\"", Screen);
		Click(Decide);
		Host.Do("wait 3");

		Assert.Equal("{\"cards\":{\"0\":4,\"1\":6}}", Sent(348).Single().GetRawText());
		Assert.Equal(2, Card(4).skillLevel02);
		Assert.Null(Card(6));
		Assert.Equal(4000, PlayerData.instance.gold);
		Assert.Contains(Data + "/SkillUpgradeInfo/Label_LV/Text \"LV2 > LV3\"", Screen);
	}

	[Fact]
	public void RulesOfTheSkillMaterials()
	{
		// A skill is learnt from any other card that has one; a locked card in a team is refused
		// for its lock.
		OpenMenu(LEARN);
		TapCard(5);
		Host.Do("click " + Slot);
		Assert.Contains(Amount + " \"5/50\"", Screen);
		TapCard(1, false);
		Assert.Contains(MsgBox + "/Content \"" + DefString.CantSelectBecauseLock + "\"", Screen);

		// A skill is raised only with cards of the same skill.
		Click(TitleLeft);
		Click(TitleLeft);
		Click(TitleLeft);
		Host.Do("click " + Menu + SKILL_UP);
		TapCard(4);
		Host.Do("click " + Slot);
		Assert.Contains(Amount + " \"1/50\"", Screen);
		Assert.NotNull(Shown(6));
	}

	[Fact]
	public void LockedCardShowsLockedAndCannotBeSold()
	{
		OpenMenu(LOCK);
		TapCard(4);
		Click(ListOK);
		Assert.Equal("{\"lock\":{\"0\":4},\"unlock\":{}}", Sent(324).Single().GetRawText());
		Assert.True(Card(4).isLock);

		Host.Do("click " + Menu + SELL);
		TapCard(4, false);
		Assert.Contains(MsgBox + "/Content \"" + DefString.CantSelectBecauseLock + "\"", Screen);
		Assert.Contains("\"Selected 0/2\"", Screen);

		Click(TitleLeft);
		Host.Do("click " + Menu + VIEW);
		TapCard(4);
		Assert.Contains(TitleRight + "/Sprite [unlock]", Screen);
	}

	[Fact]
	public void RulesOfLocking()
	{
		// From the details the lock goes out when the player leaves them; twice is no change.
		OpenMenu(VIEW);
		TapCard(4);
		Click(TitleRight);
		Click(TitleLeft);
		Assert.Equal("{\"lock\":{\"0\":4},\"unlock\":{}}", Sent(324).Single().GetRawText());
		TapCard(5);
		Click(TitleRight);
		Click(TitleRight);
		Click(TitleLeft);
		Assert.Single(Sent(324));

		// In the lock list a locked card starts chosen, and unchoosing it unlocks it.
		Click(TitleLeft);
		Host.Do("click " + Menu + LOCK);
		TapCard(1);
		Click(ListOK);
		Assert.Equal("{\"lock\":{},\"unlock\":{\"0\":1}}", Sent(324).Last().GetRawText());
		Assert.False(Card(1).isLock);

		// A locked card is refused as material.
		Host.Do("click " + Menu + LEVEL_UP);
		TapCard(2);
		Host.Do("click " + Slot);
		TapCard(4, false);
		Assert.Contains(MsgBox + "/Content \"" + DefString.CantSelectBecauseLock + "\"", Screen);
	}

	[Fact]
	public void SoldCardLeavesTheListForItsSellPrice()
	{
		OpenMenu(SELL);
		TapCard(5);
		Click(ListOK);
		Assert.Contains(MsgBox + "/Content \"Sell 1 cards.\nYou will get 254 gold.\"", Screen);
		Click(MsgBox + "/Button1");

		Assert.Equal("{\"cards\":{\"0\":5}}", Sent(322).Single().GetRawText());
		Assert.Null(Card(5));
		Assert.Equal(5254, PlayerData.instance.gold);
		string screen = Screen;
		Assert.Contains(Amount + " \"5/50\"", screen);
		Assert.Contains(Gold + " \"5254\"", screen);
		Assert.Null(Shown(5));
	}

	[Fact]
	public void RulesOfSelling()
	{
		OpenMenu(SELL);
		Click(ListOK, false);
		Assert.Contains(MsgBox + "/Content \"" + DefString.defaultStr0470 + "\"", Screen);

		TapCard(2, false);
		Assert.Contains(MsgBox + "/Content \"" + DefString.CantSelectBecauseInUse + "\"", Screen);
		Click(ListOK);
		Assert.Empty(Sent(322));
	}

	[Fact]
	public void DecksAndSupportCardAreEditedAndSaved()
	{
		OpenMenu(TEAM);
		Click(Team + "/TeamPanel/Team/Icon3/Sprite_Icon");
		TapCard(4);
		Click(ListOK);
		Assert.Contains(Team + "/TeamPanel/Team/Icon3/Sprite_Icon/Sprite_Icon [cp004a]", Screen);

		Host.Do("click " + Team + "/TeamBottonPanel/Botton_Team2");
		Click(Team + "/TeamPanel/Team/Icon2/Sprite_Icon");
		TapCard(6);
		Click(ListOK);

		const string Helper = Top + "/TeamDeploy_Top_HelpFriend(Clone)";
		Host.Do("click " + Helper + "/Botton_HelpFriendIcon");
		TapCard(1);
		TapCard(6);
		Click(ListOK);
		Assert.Contains(Helper + "/Label_Lv/Text \"LV10\"", Screen);
		Host.Do("click " + Team + "/TeamBottonPanel/Botton_Team0");
		Click(TitleLeft);

		JsonElement saved = Sent(151).Last();
		Assert.Equal(6, saved.GetProperty("0").GetInt32());
		Assert.Equal(4, saved.GetProperty("1").GetProperty("1").GetProperty("3").GetInt32());
		Assert.Equal(6, saved.GetProperty("1").GetProperty("3").GetProperty("2").GetInt32());
		Assert.Equal(6u, PlayerData.instance.deckMgr.GetHelperUID());
		Assert.Equal(4, PlayerData.instance.deckMgr.GetDecks()[0, 3]);
		Assert.True(Card(4).isInUse);
		Assert.Equal(0, GlobalData.instance.useDeckID);
		Assert.Equal(eProcID.CardMenu, MainBaseBehaviour.procMgr.curProcID);
		// Each pressable object of the team window, the tabs too, has its key: no error log is sent.
		Assert.Empty(Sent(30));
	}

	[Fact]
	public void RulesOfTheTeam()
	{
		// A team keeps at least one member.
		OpenMenu(TEAM);
		Click(Team + "/TeamPanel/Team/Icon0/Sprite_Icon");
		Host.Do("click " + Bottom + "/CheckList_Bottom(Clone)/Btn_Clear");
		Click(ListOK, false);
		Assert.Contains(MsgBox + "/Content \"" + DefString.AtLeastOneTeamMember + "\"", Screen);

		// Leaving without a change saves nothing.
		Click(TitleLeft);
		Click(TitleLeft);
		Assert.Empty(Sent(151));
	}

	[Fact]
	public void EquipmentChosenFromTheBackpackChangesTheCard()
	{
		OpenMenu(VIEW);
		TapCard(1);
		Host.Do("click " + Center + "/BaseInfo_RightBtn/Botton_Armor");
		Assert.Equal(eProcID.Backpack, MainBaseBehaviour.procMgr.curProcID);
		Host.Do("click " + Menu + "0");
		Host.Do("click /MsgBox_Center_Main(Clone)/PopUp_CardSimpleInfo(Clone)/Button");

		string screen = Screen;
		Assert.Contains(Center + "/BaseInfo_LeftData/Label_AC_Num/Text \"600\"", screen);
		Assert.Contains(Center + "/BaseInfo_RightBtn/Botton_Armor/Icon [equip_vest]", screen);
		Assert.Equal(1u, PlayerData.instance.equipmentMgr.GetEquipment(2).WearingCardUid);
		Click(TitleLeft);
		Assert.Equal("{\"data\":{\"2\":1}}", Sent(445).Single().GetRawText());
		Assert.Equal(eProcID.CheckList, MainBaseBehaviour.procMgr.curProcID);
	}

	[Fact]
	public void WornEquipmentIsTakenOff()
	{
		OpenMenu(VIEW);
		TapCard(1);
		Host.Do("click " + Center + "/BaseInfo_RightBtn/Botton_Weapon");
		Host.Do("click /MsgBox_Center_Main(Clone)/PopUp_CardSimpleInfo(Clone)/Button");
		Assert.Contains(Center + "/BaseInfo_LeftData/Label_AK_Num/Text \"156\"", Screen);
		Assert.Null(Card(1).weaponEquipment);
		Click(TitleLeft);
		Assert.Equal("{\"data\":{\"1\":0}}", Sent(445).Single().GetRawText());
	}
}
