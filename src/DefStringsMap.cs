/// <summary>
/// Row ids of DefStringDesignTable, the fixed texts that Main.GetDefString gives.
/// </summary>
public enum DefStringsMap
{
    Cmd_VisitCatcafe = 1,
    WndWarningOk = 2,
}
