/// <summary>
/// Where the player goes back to after a battle.
/// </summary>
public class CacheSceneBackData
{
	/// <summary>
	/// Kind of sub-zone a battle was entered from, as GlobalData.enterSubzoneType holds it: 1 goes
	/// back to the adventure map, 2 to the event list.
	/// </summary>
	public enum SubZoneType
	{
		NORMAL = 1,
		EVENT = 2,
	}
}
