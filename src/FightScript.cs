/// <summary>
/// A battle script as the server sends it. The battle replies create one while they read the
/// script straight into the fight manager, so it carries no data of its own.
/// </summary>
public class FightScript
{
	public FightScript()
	{
	}
}
