/// <summary>
/// Holds the attribute name constant used when packing design XML files.
/// </summary>
public class PackTag
{
    // xml文件中对应根节点的属性
    public const string time = "dTime";
}
