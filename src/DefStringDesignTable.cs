using UnityEngine;

/// <summary>
/// The DefString design table (DesignFile.DefString), packed from XML and loaded from Resources
/// "xls_pack/" the first time Instance is read.
/// </summary>
public class DefStringDesignTable : DesignTable<DefStringDesignData>
{
    private static DefStringDesignTable _instance;
    public static DefStringDesignTable Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load("xls_pack/" + DesignFile.DefString, typeof(DefStringDesignTable)) as DefStringDesignTable;
            }
            return _instance;
        }
    }
}
