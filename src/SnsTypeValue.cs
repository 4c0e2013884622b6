/// <summary>
/// Where a web-player start came from ("snsSrc" of the page address); Wild is a start from no
/// social network.
/// </summary>
public enum SnsTypeValue
{
    Wild = 0,
}
