/*
 * Holds one design data table as a Unity ScriptableObject. At build time, PackDesignData turns
 * parsed XML rows into two parallel serialized lists, the rows and their IDs, and stores gTime. At
 * runtime, Awake calls Construct. Construct flags the table as loaded, which reports gTime to
 * DesignTableMgr. It then folds the parallel lists into an ID-keyed dictionary and runs the
 * FinishXmlParse hook. All queries read that dictionary, so they depend on Construct having run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UjAb;

public abstract class DesignTable<DESIGN_DATA> : ScriptableObject
{
    public string gTime = "0";
    public string mFileName = string.Empty;
    
    private abFetcher _abFetcher;
    /// <summary>
    /// Built only by convertDesignData, so the query methods below depend on Construct having run
    /// first.
    /// </summary>
    protected Dictionary<uint, DESIGN_DATA> mDesignMap;
    public int mDesignCount;
    /// <summary>
    /// Remembers IDs already reported as missing, so each one is warned about only once.
    /// </summary>
    private HashSet<uint> _missingIDs;

    public List<DESIGN_DATA> mDesignTable;
    public List<int> _desIDs; // pack与unpack都以此对应设计数据ID

    private bool mLoadFinish;
    public bool loadFinish
    {
        get { return mLoadFinish; }
        set
        {
            mLoadFinish = value;
            // Convert.ToInt64 below would throw on an empty string, so gTime is reset to "0" and
            // the problem is logged first.
            if (gTime.Equals(string.Empty))
            {
                gTime = "0";
                Debug.LogError(string.Format("mFileName:{0}, empty gTime", mFileName));
            }
            // Every assignment, true or false, reports this file and its gTime to the manager.
            DesignTableMgr.Instance.CB_LoadDesignFinish(mFileName, Convert.ToInt64(gTime));
        }
    }

    protected DesignTable() { }

    void Awake()
    {
        // Runs only in play mode, so in edit mode the packed lists stay as serialized.
        if (Application.isPlaying)
            Construct();
    }

    public void Construct()
    {
        try
        {
            // This flag is set before the map is built, so the manager is notified even if
            // conversion then throws. Any exception is logged, not rethrown.
            loadFinish = true;
            convertDesignData();
            FinishXmlParse();
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("DesignTable::Construct: {0}, e:{1}", FileName, e));
        }
    }

    /// <param name="gTime">通常是XMLDesign::mcTime</param>
    public void PackDesignData(string fileName, XMLDesign xmlDesign, long gTime)
    {
        // 1 fill simple data
        mDesignCount = 0;
        // A capacity of MaxID + 1 covers IDs 0 through MaxID inclusive. Absent IDs are skipped, so
        // MaxID 3 with rows 0 and 2 gives rows [r0, r2] and _desIDs [0, 2].
        mDesignTable = new List<DESIGN_DATA>(xmlDesign.MaxID + 1);
        _desIDs = new List<int>(xmlDesign.MaxID + 1);
        DesignData _scriptObj = null;
        for (int i = 0; i <= xmlDesign.MaxID; i++)
        {
            if (xmlDesign.CheckItemID((uint)i))
            {
                Dictionary<int, string> _dataList = new Dictionary<int, string>(xmlDesign.GetIDDataList((uint)i));
                _scriptObj = DesignTableMgr.CreateDesignData(fileName, (uint)i, _dataList);
                // A row that fails its own check stops packing. The lists keep the rows added so
                // far, and gTime is not updated.
                if (!_scriptObj.IsCorrect)
                {
                    return;
                }
                // The cast goes through object because DESIGN_DATA is an unconstrained type
                // parameter.
                mDesignTable.Add((DESIGN_DATA)(object)_scriptObj);
                _desIDs.Add(i);
                mDesignCount++;
            }
        }
        this.gTime = gTime.ToString();
    }

    private void convertDesignData()
    {
        _missingIDs = new HashSet<uint>();
        mDesignMap = new Dictionary<uint, DESIGN_DATA>();
        uint id = 0;
        // The lists must stay parallel: index i of _desIDs names the row at index i of
        // mDesignTable.
        if (_desIDs.Count != mDesignTable.Count)
            Debug.LogWarning(string.Format("DesignTable::convertDesignData: {0}, {1} != {2}", FileName, _desIDs.Count, mDesignTable.Count));
        for (int i = 0; i < _desIDs.Count; i++)
        {
            id = (uint)_desIDs[i];
            var data = mDesignTable[i];
            // On a duplicate ID, the first row is kept and later ones are dropped with a warning.
            if (mDesignMap.ContainsKey(id))
            {
                Debug.LogWarning(string.Format("DesignTable::convertDesignData: {0}, already has key, dID = {1}", FileName, id));
                continue;
            }
            mDesignMap.Add(id, data);
        }

        // The packed lists are released after conversion, so from here on the map holds the only
        // copy.
        mDesignTable.Clear();
        mDesignTable = null;
        _desIDs.Clear();
        _desIDs = null;
    }
    /// <summary>
    ///one dirty job fot dirty txt.
    /// </summary>
    protected virtual void FinishXmlParse()
    {

    }

    public DESIGN_DATA GetDesignData(uint id)
    {
        // Returns default, which is null for reference rows, both before loading and for unknown
        // IDs.
        if (!loadFinish)
        {
            Debug.LogWarning(string.Format("{0}, not Ready!", FileName));
            return default(DESIGN_DATA);
        }

        if (!mDesignMap.ContainsKey(id))
        {
            if (!_missingIDs.Contains(id))
            {
                Debug.LogWarning(string.Format("{0}, id={1} is missing", FileName, id));
                _missingIDs.Add(id);
            }
            return default(DESIGN_DATA);
        }
        return mDesignMap[id];
    }

    public int GetDesignRowCount()
    {
        return mDesignMap.Count;
    }

    public Dictionary<uint, DESIGN_DATA>.KeyCollection GetAllID()
    {
        // Returns the map's live key view, not a copy.
        return mDesignMap.Keys;
    }

    public bool IsDesignIDExist(uint id)
    {
        return mDesignMap.ContainsKey(id);
    }

    protected string FileName
    {
        get { return mFileName; }
        set
        {
            mFileName = value;
            // Trailing '@' characters are stripped, so "Item@@" becomes "Item".
            mFileName = mFileName.TrimEnd('@');
        }
    }
}
