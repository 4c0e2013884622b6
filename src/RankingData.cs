/// <summary>
/// One line of the event ranking board.
/// </summary>
public class RankingData
{
	// Place of the line in the board, from 1.
	public uint UID;
	public string PID;
	public string Name;
	public uint Score;
	public uint Level;
	public uint Rank;

	public RankingData()
	{
	}
}
