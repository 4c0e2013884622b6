/// <summary>
/// The player's record on one adventure sub-zone (a SubZoneTable row): how often it was cleared in
/// all and today, and the best evaluation.
/// </summary>
public class SubZone
{
	public int ID;
	public int passCount;
	public int dailyPassCount;
	public int evaluation;

	public SubZone()
	{
	}
}
