/*
 * Checks a new player's quick login to the main page and a restart that logs in again from the
 * saved account.
 */
using EldaTor;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	const string Hud = "/_GameEntry/2dGUIRoot/2dGUI_Anchor-Top/Main_Top_UserInfo(Clone)";

	public LoginTests(ServerFixture fixture) : base(fixture) { }

	[Fact]
	public void QuickLoginOfNewPlayerReachesMainPageWithHud()
	{
		QuickLogin();
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		string screen = Screen;
		Assert.Contains(Hud + "/Name/Text \"Tester\"", screen);
		Assert.Contains(Hud + "/Gold/Text \"5000\"", screen);
		// A new player holds six cards after login.
		Assert.Equal(6, PlayerData.instance.pcMgr.GetPCCount());
		Assert.True(LoginManager.HasInfoForLogin());
	}

	[Fact]
	public void SavedAccountLogsInAgainAfterRestartWithoutAsking()
	{
		QuickLogin();
		// Reset keeps this test's prefs file, which the base deletes only on disposal, so the
		// saved account is read on the next start.
		UnityHost.Reset();
		StartToTitle();
		Host.Do("click " + Title + "/Main_Page");
		Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.curProcID);
		Assert.DoesNotContain("LoginTypeOption0", Screen);
	}
}
