/// <summary>
/// Window orders for WndBase.SetOrder: a higher order sits in front of lower ones.
/// </summary>
public static class DefWndOrder
{
	public const int SemiHigh = 500;
	public const int Warning = 1000;
}
