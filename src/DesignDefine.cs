/// <summary>
/// Declares delegate signatures for a message callback and a design file packing callback.
/// </summary>
public class DesignDefine
{
    public delegate void cb_ShowMessage(string msg);
    public delegate void cb_PackScriptObject(string fileName, XMLDesign xmlDesign, long gTime, bool force_new_xls_output, bool build_ab);
}
