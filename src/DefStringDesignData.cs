using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of DefStringDesignTable: a fixed text of the game, keyed by a DefStringsMap value.
/// </summary>
[Serializable]
public class DefStringDesignData : DesignData
{
    public string str;

    public DefStringDesignData() { }

    /// <param name="iData">cells keyed by column index: 0 the id, 1 the text</param>
    public DefStringDesignData(uint designDataID, Dictionary<int, string> iData, string fileName)
        : base(designDataID, iData, fileName)
    {
        if (!iData.ContainsKey(1))
        {
            Debug.LogError(string.Format("DefStringDesignData: {0}, id={1} has no text", fileName, designDataID));
            IsCorrect = false;
            return;
        }
        str = iData[1];
    }
}
