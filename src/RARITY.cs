/// <summary>
/// Card rarity ranks; silver is the first rank, rarity 1, which a fight card has until its real
/// rarity is set.
/// </summary>
public enum RARITY
{
	SILVER = 1,
}
