using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the rows of the XML design tables (DesignTable). DesignTableMgr.CreateDesignData makes a
/// row from the cells of one XMLDesign row; the packed table keeps the rows' public fields.
/// </summary>
[Serializable]
public class DesignData
{
    private bool _isCorrect = true;

    /// <summary>
    /// False when the row could not be made from its cells; packing stops at such a row.
    /// </summary>
    public bool IsCorrect
    {
        get { return _isCorrect; }
        protected set { _isCorrect = value; }
    }

    public DesignData() { }

    /// <param name="iData">cells keyed by column index; column 0 is the id</param>
    public DesignData(uint designDataID, Dictionary<int, string> iData, string fileName)
    {
        // A row must have at least as many cells as DesignFile lists columns for its file.
        if (iData.Count < DesignFile.getColCount(fileName))
        {
            Debug.LogError(string.Format("DesignData: {0}, id={1} has {2} cells, {3} needed", fileName, designDataID, iData.Count, DesignFile.getColCount(fileName)));
            IsCorrect = false;
        }
    }
}
