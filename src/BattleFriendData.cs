using LitJson;

/// <summary>
/// A helper ally entry; useTimes above 0 marks it as used for bean and reward purposes.
/// </summary>
public class BattleFriendData
{
	public string uid;
	public string nickname;
	public uint userLevel;
	public uint closeness;
	public PC pc;
	public int useTimes;
	public bool isFriend;
	private int _bean;
	
	
	public BattleFriendData(string uid_, string nickname_, uint userLevel_, uint clossness_, PC pc_)
	{
		this.uid = uid_;
		this.nickname = nickname_;
		this.userLevel = userLevel_;
		this.closeness = clossness_;
		this.pc = pc_;
		this.useTimes = 0;
		this.isFriend = false;
	}
	
	/// <summary>
	/// The beans the helper gives, as its list row shows them: 3 for a passer-by, closeness/20 + 5
	/// up to 10 for a friend, and none once used.
	/// </summary>
	public int bean
	{
		get{				
			this._bean = this.isFriend ? (int)System.Math.Min(this.closeness / 20 + 5, 10) : 3;
			if (this.useTimes != 0){
				this._bean = 0;
			}
			return this._bean;
		}
	}
	
	
	
}
