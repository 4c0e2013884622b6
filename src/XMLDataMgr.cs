using UnityEngine;

/// <summary>
/// Makes the XMLData of XML text assets.
/// </summary>
public class XMLDataMgr
{
    private static XMLDataMgr _instance;
    public static XMLDataMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new XMLDataMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns null when the asset holds no text.
    /// </summary>
    public XMLData GetXMLData(TextAsset textAsset)
    {
        if (string.IsNullOrEmpty(textAsset.text))
        {
            return null;
        }
        return new XMLData(textAsset.text);
    }
}
