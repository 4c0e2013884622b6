/*
 * Walks the screens reached from the main page and the system tab: mail, achievements, VIP info,
 * sound, account binding, the collection book and the code inputs. Each test logs in and opens a
 * screen, then calls Mark so that Sent sees only the requests made after that point. It then acts
 * and checks the requests, the dump from Host.Show and PlayerData. Sent opens command 50 requests,
 * whose data holds several commands, so a command batched with others is still found. Objects
 * sharing a name are located by Cell and tapped by the Tap overload that notifies UICamera
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using EldaTor;
using UnityEngine;
using Xunit;

public class MailAchievementSettingsTests : GameTest
{
	const string Tabs = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Main_Bottom(Clone)/BtnGrp/";
	const string Home = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Bottom/MainPage_Bottom(Clone)/BtnGrp/";
	/// <summary>
	/// Rows are named A_Item0, A_Item1 and so on; tests append the index.
	/// </summary>
	const string Item = "/MainViewUI_V(Clone)/$1_Anchor/$1_Offset/A_Item";
	const string Back = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_Title(Clone)/TitleObj/Button_Left";
	const string Box = "/MsgBox_Center_Main(Clone)/PopUp/";
	const string Mail = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Mail_Center_PopUp(Clone)/InfoBoard/";
	const string Gift = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Achievement_Center_Performance(Clone)/";
	const string Detail = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Config_PopUp(Clone)/InfoBoard/";
	const string Code = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/CodeInput_Top(Clone)/";
	const string Book = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/CollectionBook_Top(Clone)/ScrollPanel/ScrollView";
	const string Perf = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Shop_Center_Performance(Clone)/action1/";
	const string Hud = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_UserInfo(Clone)/";

	/// <summary>
	/// Index into the fixture's request log where the current check begins; it is 0 until Mark
	/// runs.
	/// </summary>
	int _mark;

	public MailAchievementSettingsTests(ServerFixture fixture) : base(fixture) { }

	/// The requests of one command sent since the last Mark, batches opened.
	List<JsonElement> Sent(int cmd)
	{
		List<JsonElement> found = new List<JsonElement>();
		foreach (JsonElement r in Fixture.Server.Requests.Skip(_mark))
		{
			// A command 50 request is a batch in which each value of its data object is a request
			// with its own cmd. Only those inner requests are matched, never the batch itself.
			if (r.GetProperty("cmd").GetInt32() == 50)
				found.AddRange(r.GetProperty("data").EnumerateObject().Select(p => p.Value).Where(p => p.GetProperty("cmd").GetInt32() == cmd));
			else if (r.GetProperty("cmd").GetInt32() == cmd)
				found.Add(r);
		}
		return found;
	}

	void Mark() { _mark = Fixture.Server.Requests.Count; }

	void LoginToMenu()
	{
		QuickLogin();
		Host.Do("click " + Tabs + "15Main_System_Item");
		// Marked after reaching the system tab, so login requests are left out.
		Mark();
	}

	[Fact]
	public void MailOpensFromMainPageReadsClaimsAndDeletes()
	{
		QuickLogin();
		Host.Do("wait 1");
		Assert.Contains(Home + "Btn_Mail/Badge/Num \"3\"", Screen);
		Host.Do("click " + Home + "Btn_Mail");
		Mark();
		Assert.Equal(eProcID.MailSys, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains("Label_MailAmount/Text \"Mail: 3\"", Screen);
		Assert.Matches("A_Item0/Mail_Annex/Mail_Text_Time \"Expires in [0-9]+ days\"", Screen);

		// The third row holds mail id 1, which has a gift. Claiming it sends id 1, adds 10 gems to
		// the 50 from login and removes the mail.
		Host.Do("click " + Item + "2");
		string screen = Screen;
		Assert.Contains(Mail + "MailTextPanel/MailComment \"Thank you for playing! Here is a small gift to start your journey.\"", screen);
		Assert.Contains(Mail + "ItemInfo \"Gems * 10\"", screen);
		Host.Do("click " + Mail + "BtnFunc");
		Assert.Equal(1, Sent(421).Single().GetProperty("data").GetProperty("id").GetInt32());
		Assert.Equal(60, PlayerData.instance.ruby);
		Assert.Contains(Box + "Content \"Gems * 10!\"", Screen);
		Assert.Contains(Hud + "Ruby/Text \"60\"", Screen);
		Assert.Null(PlayerData.instance.MailDatalMgr.GetMail(1));
		Host.Do("click " + Box + "Button1");

		// The second row, mail id 2, has nothing to claim, so its button deletes it; with two of
		// the three mails gone, one is left.
		Host.Do("click " + Item + "1");
		Assert.Contains(Mail + "BtnFunc/Label \"Delete\"", Screen);
		Host.Do("click " + Mail + "BtnFunc");
		Assert.Equal(2, Sent(419).Single().GetProperty("data").GetProperty("id").GetInt32());
		Assert.Contains("Label_MailAmount/Text \"Mail: 1\"", Screen);

		Host.Do("click " + Back);
		// Back on the main page the badge follows the new count and the HUD keeps the claimed
		// gems.
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(Home + "Btn_Mail/Badge/Num \"1\"", Screen);
		Assert.Contains(Hud + "Ruby/Text \"60\"", Screen);
	}

	[Fact]
	public void ExpiredMailIsNotOpenedAndTheListIsAskedAgain()
	{
		QuickLogin();
		Host.Do("wait 1");
		Host.Do("click " + Home + "Btn_Mail");
		Mark();
		// Mail 1 is made to expire a minute before now, after the list was shown, so the client
		// finds this out only when the mail is opened.
		PlayerData.instance.MailDatalMgr.GetMail(1).EffectiveTime = GameTime.instance.getNowTimeStamp() - 60;

		Host.Do("click " + Item + "2");
		Assert.Contains(Box + "Content \"This mail has expired.\"", Screen);
		Assert.DoesNotContain(Mail + "MailName", Screen);
		Host.Do("click " + Box + "Button1");
		// Closing the notice asks for the list again once, and nothing is claimed.
		Assert.Single(Sent(417));
		Assert.Empty(Sent(421));
	}

	[Fact]
	public void AchievementRewardIsClaimedWithItsGiftShown()
	{
		QuickLogin();
		Host.Do("click " + Home + "Btn_Achievement");
		Mark();
		Assert.Equal(eProcID.Achievement, MainBaseBehaviour.procMgr.curProcID);
		// The first tap opens the first achievement group. In it, row 0 (Spend 1000 gold) is done
		// and row 1 stands at 1/5.
		Host.Do("click " + Item + "0");
		string screen = Screen;
		Assert.Contains(Item + "0/EventText \"Spend 1000 gold\"", screen);
		Assert.Contains(Item + "1/ProgressText \"1/5\"", screen);

		// Claiming row 0 sends achievement 2 and adds 50 beans to the 300 from login, making 350.
		Host.Do("click " + Item + "0");
		Assert.Equal(2, Sent(429).Single().GetProperty("data").GetProperty("achievementId").GetInt32());
		Assert.Equal(350, PlayerData.instance.bean);
		Assert.Contains(Gift + "Label_Item/Text \"Beans X 50\"", Screen);
		Assert.Contains(Hud + "Bean/Text \"350\"", Screen);
		Assert.Equal(1, PlayerData.instance.achievementMgr.GetAchievementCommon(2).got);
		Host.Do("click " + Gift + "ConfirmBtn");
		Assert.DoesNotContain(Gift, Screen);
		// The two Back taps go from the group to the achievement list, then to the main page.
		Host.Do("click " + Back);
		Host.Do("click " + Back);
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(Hud + "Bean/Text \"350\"", Screen);
	}

	[Fact]
	public void UnfinishedAchievementIsNotClaimedAndSpecialOnesAreClaimedByUid()
	{
		QuickLogin();
		Host.Do("click " + Home + "Btn_Achievement");
		Mark();
		Host.Do("click " + Item + "0");
		// Row 1 is only at 1/5, so the tap sends no claim and shows no gift.
		Host.Do("click " + Item + "1");
		Assert.Empty(Sent(429));
		Assert.DoesNotContain(Gift, Screen);

		Host.Do("click " + Back);
		Host.Do("click " + Item + "1");
		Assert.Contains("Title/Text \"Special Achievements\"", Screen);
		Host.Do("click " + Item + "0");
		// Special achievements are claimed by a string uid, here "1_1", not by an integer id;
		// their 10 gems lift rubies from 50 to 60.
		Assert.Equal("1_1", Sent(433).Single().GetProperty("data").GetProperty("achievementUid").GetString());
		Assert.Equal(60, PlayerData.instance.ruby);
		Assert.Contains(Gift + "Label_Item/Text \"Gems X 10\"", Screen);
	}

	[Fact]
	public void AchievementFinishedByACardDrawShowsItsPopUp()
	{
		// A player one card short of "Draw 10 cards" draws one with beans: the key is dragged onto
		// the box, and the pop-up shows while the draw ends.
		QuickLogin();
		// Sets achievement 3 to 9 of 10, so one more card completes it.
		PlayerData.instance.achievementMgr.GetAchievementCommon(3).currCount = 9;
		Host.Do("click " + Tabs + "14Main_Shop_Item");
		Host.Do("click " + Item + "2");
		Host.Do("click /_GameEntry/2dGUIRoot/2dGUI_Anchor-Center/Shop_Center_PopUp(Clone)/BtnArea/Type2_Btn1");
		// An empty answer from the host means the drag reached both objects.
		Assert.Equal(string.Empty, Host.Do("drag " + Perf + "key " + Perf + "box"));

		bool shown = false;
		// Polls every 5 frames for up to 600 frames, since the pop-up appears at some point during
		// the draw rather than at a fixed frame.
		for (int i = 0; i < 60 * 10 && !shown; i += 5)
		{
			Host.Frames(5);
			shown = Screen.Contains("AchievementCompleteGrp/Text \"Draw 10 cards\"");
		}
		Assert.True(shown);
		Assert.Equal(10, PlayerData.instance.achievementMgr.GetAchievementCommon(3).currCount);
		Host.Do("wait 3");
		// Three seconds later the shown completion has left the pending list.
		Assert.Empty(PlayerData.instance.achievementMgr.GetAchievementCompleteList());
	}

	[Fact]
	public void SystemTabListsSettingsAndVipInfoShowsTheLevels()
	{
		LoginToMenu();
		Assert.Equal(eProcID.Config, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(Item + "2/Config_Name/Text \"VIP Rank\"", Screen);
		// The detail text is built from vipLevel when it opens: the figures for level 3 and, below
		// them, those for level 4.
		PlayerData.instance.vipLevel = 3;
		Host.Do("click " + Item + "2");
		Assert.Contains(Detail + "Context \"VIP level 3\nAP buys a day: 6\nRevivals a day: 2\nMax AP: 125\n\nNext VIP level:\nAP buys a day: 7\nRevivals a day: 3\nMax AP: 130\"", Screen);
		Host.Do("click " + Detail + "BtnFunc1");
		Assert.DoesNotContain(Detail, Screen);
	}

	[Fact]
	public void VipInfoNeedsALevelAndTheTopLevelHasNoNext()
	{
		LoginToMenu();
		Host.Do("click " + Item + "2");
		// At the VIP level left by login, the tap opens no detail box.
		Assert.DoesNotContain(Detail, Screen);
		PlayerData.instance.vipLevel = 12;
		Host.Do("click " + Item + "2");
		string screen = Screen;
		// At level 12 the text marks the top level and lists no next one.
		Assert.Contains(Detail + "Context \"VIP level 12 (top level)", screen);
		Assert.DoesNotContain("Next VIP level", screen);
	}

	[Fact]
	public void SoundSwitchesAreKeptAndFollowedAfterARestart()
	{
		try
		{
			LoginToMenu();
			// Row 3 opens the sound settings, where rows 0 and 1 switch sound and music. Both taps
			// turn them off, saved as "0" in prefs.
			Host.Do("click " + Item + "3");
			Host.Do("click " + Item + "0");
			Host.Do("click " + Item + "1");
			Assert.Contains(Item + "0/Sound_FlagText \"OFF\"", Screen);
			Assert.Equal("0", PlayerPrefsManager.GetPlayerPrefsData("_dev/sound"));
			Assert.Equal("0", PlayerPrefsManager.GetPlayerPrefsData("_dev/music"));
			Assert.Equal(0f, AudioMgr.Instance.soundVolume);
			Assert.Equal(0f, AudioMgr.Instance.musicVolume);
			// The main page's track loops on, silent.
			AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
			// With music muted the volume is 0 while the main page's track keeps looping.
			Assert.Equal(("a2d_ms0002", true, true, 0f), (music.clip.name, music.loop, music.isPlaying, music.volume));

			// A new run starts with sound on until the saved choice is read.
			AudioMgr.Instance.SoundEnable(true);
			AudioMgr.Instance.MusicEnable(true);
			// Reset keeps the prefs file, so the saved choices survive the restart.
			UnityHost.Reset();
			StartToTitle();
			Assert.Equal(0f, AudioMgr.Instance.soundVolume);
			Assert.Equal(0f, AudioMgr.Instance.musicVolume);

			Host.Do("click " + Title + "/Main_Page");
			Host.Do("click " + Tabs + "15Main_System_Item");
			Host.Do("click " + Item + "3");
			// Only music is switched back on: its pref becomes "1" and the track plays at full
			// volume.
			Host.Do("click " + Item + "1");
			Assert.Contains(Item + "1/Sound_FlagText \"ON\"", Screen);
			Assert.Equal("1", PlayerPrefsManager.GetPlayerPrefsData("_dev/music"));
			Assert.Equal(1f, AudioMgr.Instance.musicVolume);
			music = GameObject.Find("Music").GetComponent<AudioSource>();
			Assert.Equal(("a2d_ms0002", true, true, 1f), (music.clip.name, music.loop, music.isPlaying, music.volume));
		}
		finally
		{
			// Runs even when an assertion fails, so the audio manager is left with sound and music
			// on.
			AudioMgr.Instance.SoundEnable(true);
			AudioMgr.Instance.MusicEnable(true);
		}
	}

	[Fact]
	public void GuestBindsToFacebookWithTheSignInToken()
	{
		LoginToMenu();
		// Row 5 opens the account rows, where a guest's first row binds with Facebook.
		Host.Do("click " + Item + "5");
		Assert.Contains(Item + "0/Config_Name/Text \"Bind with Facebook\"", Screen);
		Host.Do("click " + Item + "0");
		// The session field is comma-separated. After its first part it must hold 1, 0 and the
		// token FacebookAndroid.getAccessToken returns.
		string[] session = Sent(36).Single().GetProperty("data").GetProperty("session").GetString().Split(',');
		Assert.Equal(new[] { "1", "0", FacebookAndroid.getAccessToken() }, session.Skip(1));
		Assert.Contains(Box + "Content \"Account bound.\"", Screen);

		Host.Do("click " + Box + "Button1");
		// The saved login type switches to "1", and the menu drops the binding row.
		Assert.Equal("1", PlayerPrefsManager.GetPlayerPrefsData("_dev/loginType"));
		string screen = Screen;
		Assert.Contains(Item + "0/Config_Name/Text \"Redeem Code\"", screen);
		Assert.DoesNotContain("\"Bind Account\"", screen);
	}

	[Fact]
	public void BindingAnAccountAlreadyBoundFailsAndKeepsTheGuestLogin()
	{
		LoginToMenu();
		Host.Do("click " + Item + "5");
		// The sign-in stand-in makes up a new token each run, so no reply file can be picked by it:
		// the server's answer for a Facebook account bound to another player is handed in here.
		NetReplyCollect.GetReplySubject(eNetCmd_Shared.RequestBindPlatform_reply).OnNetReply(LitJson.JsonMapper.ToObject("{\"reply\": 37, \"status\": 36001}"));
		// Ten frames let the client handle the injected reply and raise its box.
		Host.Frames(10);
		Assert.Contains(Box + "Content \"Account binding failed.\"", Screen);
		// The saved login type stays "9", the value the quick login stored.
		Assert.Equal("9", PlayerPrefsManager.GetPlayerPrefsData("_dev/loginType"));
	}

	[Fact]
	public void CollectionBookListsTheCardsMetAndACardOpensItsInfo()
	{
		LoginToMenu();
		Host.Do("click " + Item + "1");
		// Row 1 then row 0 open the book's first group: 5 of its 10 cards have been met, with met
		// cards drawn white and unmet ones gray.
		Host.Do("click " + Item + "0");
		Assert.Equal(eProcID.CollectionBook, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains("Label_CardAmount/Text \"5/10\"", Screen);
		Assert.Equal(Color.white, Cell(0).transform.Find("Card_Icon/Icon").GetComponent<UISprite>().color);
		Assert.Equal(Color.gray, Cell(4).transform.Find("Card_Icon/Icon").GetComponent<UISprite>().color);

		// Cells share names, so the cell is found by its key and tapped through the overload
		// below.
		Tap(Cell(0));
		Assert.Equal(eProcID.CardInfo, MainBaseBehaviour.procMgr.curProcID);
		string screen = Screen;
		Assert.Contains("Label_CardName/Text \"Tabby\"", screen);
		Assert.Contains("CardInfo_Center_Card(Clone)/Sprite_Card [c001a]", screen);
		Host.Do("click " + Back);
		Assert.Equal(eProcID.CollectionBook, MainBaseBehaviour.procMgr.curProcID);

		// the second group: the friends' bubble cats and the material cats, one of them met
		Host.Do("click " + Back);
		Host.Do("click " + Item + "1");
		Assert.Contains("Label_CardAmount/Text \"1/3\"", Screen);
	}

	[Fact]
	public void RedeemCodeGivesItsReward()
	{
		LoginToMenu();
		Host.Do("click " + Item + "0");
		Assert.Equal(eProcID.CodeInput, MainBaseBehaviour.procMgr.curProcID);
		// The typed code carries a trailing space that the sent code lacks.
		Host.Do("type " + Code + "Input CAT-2024 ");
		Host.Do("click " + Code + "Submit_Btn");
		Assert.Contains(Box + "Title \"Redeem this code?\"", Screen);
		Host.Do("click " + Box + "Button1");
		// The request goes out only after Button1 of the confirmation box.
		Assert.Equal("CAT-2024", Sent(61).Single().GetProperty("data").GetProperty("redeemCode").GetString());
		Assert.Contains(Box + "Content \"Gems * 10\"", Screen);
		Assert.Equal(60, PlayerData.instance.ruby);
		Assert.Contains(Hud + "Ruby/Text \"60\"", Screen);
		Host.Do("click " + Box + "Button1");
		Host.Do("click " + Back);
		Host.Do("click " + Back);
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.Contains(Hud + "Ruby/Text \"60\"", Screen);
	}

	[Fact]
	public void EmptyOrUsedRedeemCodesAreRefused()
	{
		LoginToMenu();
		Host.Do("click " + Item + "0");
		// An empty code is refused on the client, and no request is sent.
		Host.Do("click " + Code + "Submit_Btn");
		Assert.Contains(Box + "Content \"Please enter a code.\"", Screen);
		Assert.Empty(Sent(61));
		Host.Do("click " + Box + "Button1");

		Host.Do("type " + Code + "Input CAT-2023");
		Host.Do("click " + Code + "Submit_Btn");
		// CAT-2023 is sent once, and its refusal leaves rubies at 50.
		Host.Do("click " + Box + "Button1");
		Assert.Single(Sent(61));
		Assert.Contains(Box + "Content \"This code has already been used.\"", Screen);
		Assert.Equal(50, PlayerData.instance.ruby);
	}

	[Fact]
	public void InviteCodeIsSentAndTheReferrerIsOfferedFriendship()
	{
		LoginToMenu();
		Host.Do("click " + Item + "4");
		Host.Do("type " + Code + "Input 200002");
		Host.Do("click " + Code + "Submit_Btn");
		Host.Do("click " + Box + "Button1");
		// After acceptance a second box offers friendship, and confirming it sends command 319
		// with the same player id.
		Assert.Equal("200002", Sent(361).Single().GetProperty("data").GetProperty("playerId").GetString());
		Assert.Contains(Box + "Content \"The invitation code was accepted.\"", Screen);
		Host.Do("click " + Box + "Button1");
		Assert.Contains(Box + "Content \"Send a friend invitation to the player who invited you?\"", Screen);
		Host.Do("click " + Box + "Button1");
		Assert.Equal("200002", Sent(319).Single().GetProperty("data").GetProperty("playerId").GetString());
	}

	[Fact]
	public void RefusedInviteCodeOffersNoFriendship()
	{
		LoginToMenu();
		Host.Do("click " + Item + "4");
		// Empty input is refused before anything is sent.
		Host.Do("click " + Code + "Submit_Btn");
		Assert.Contains(Box + "Content \"This code is not valid.\"", Screen);
		Assert.Empty(Sent(361));
		Host.Do("click " + Box + "Button1");

		// 100001 is sent once and refused as the player's own code, and no friendship offer
		// follows.
		Host.Do("type " + Code + "Input 100001");
		Host.Do("click " + Code + "Submit_Btn");
		Host.Do("click " + Box + "Button1");
		Assert.Single(Sent(361));
		Assert.Contains(Box + "Content \"You cannot use your own invitation code.\"", Screen);
		Host.Do("click " + Box + "Button1");
		Assert.DoesNotContain(Box, Screen);
		Assert.Empty(Sent(319));
	}

	static GameObject Cell(int index)
	{
		// Walks the scroll view's children and returns the active one whose KeyDataScript key
		// equals index, or null when none matches.
		foreach (Transform t in GameObject.Find(Book).transform)
		{
			KeyDataScript key = t.GetComponent<KeyDataScript>();
			if (t.gameObject.activeSelf && key != null && key.key == index) return t.gameObject;
		}
		return null;
	}

	/// A tap on an object that shares its name with others, as the host's click does.
	void Tap(GameObject go)
	{
		// Sends press down, press up and click straight to the given object, then calls
		// Host.Settle before the test reads the screen.
		UICamera.Notify(go, "OnPress", true);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
		Host.Settle();
	}
}
