/*
 * Drives the game to its title page, then checks the screen text and design data.
 */
using Xunit;

public class StartTests : GameTest
{
	public StartTests(ServerFixture fixture) : base(fixture) { }

	[Fact]
	public void StartShowsTitlePageWithDesignDataLoaded()
	{
		StartToTitle();
		string screen = Screen;
		Assert.Contains("[main_page]", screen);
		Assert.Contains(Title + "/PlayerUID", screen);
		// A non-null card lookup shows the design tables are loaded once the title page appears.
		Assert.True(DesignTableMgr.Instance.GetCardData(1) != null);
	}
}
