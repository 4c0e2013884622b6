/// <summary>
/// One friend: the player's id and name, level, closeness, when they became friends, when they
/// last played, and the card they lend.
/// </summary>
public class FriendData
{
	public string uid;
	public string nickname;
	public uint level;
	public uint closeness;
	public uint joinTime;
	public uint lastConnectTime;
	public PC pc;

	public FriendData(string uid_, string nickname_, uint level_, uint closeness_, uint joinTime_, uint lastConnectTime_, PC pc_)
	{
		this.uid = uid_;
		this.nickname = nickname_;
		this.level = level_;
		this.closeness = closeness_;
		this.joinTime = joinTime_;
		this.lastConnectTime = lastConnectTime_;
		this.pc = pc_;
	}
}
