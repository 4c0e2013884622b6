/// <summary>
/// A friend request from another player, with the card that player lends and when the request
/// expires.
/// </summary>
public class Invitation
{
	public string uid;
	public string nickname;
	public uint level;
	public uint cardId;
	public uint cardLevel;
	public uint cardRarity;
	public uint expirationTime;

	public Invitation(string uid_, string nickname_, uint level_, uint cardId_, uint cardLevel_, uint cardRarity_, uint expirationTime_)
	{
		this.uid = uid_;
		this.nickname = nickname_;
		this.level = level_;
		this.cardId = cardId_;
		this.cardLevel = cardLevel_;
		this.cardRarity = cardRarity_;
		this.expirationTime = expirationTime_;
	}
}
