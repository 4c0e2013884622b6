/*
 * Keeps loaded Objects in a keyed pool with a life counter and downloads asset bundles through a
 * fixed number of fetcher slots. Life is measured against a shared clock, _nLifeDeclineCount. An
 * entry stays while its life exceeds the clock, each access raises its life, and DeclineObject
 * advances the clock and can evict expired entries not in the protected list.
 * AddPathToDownloadList queues paths and registers IK_DownloadProcess on Main.Instance. Each call
 * of IK_DownloadProcess serves one slot round-robin, hands a finished fetcher to the subclass's
 * LoadObjFromAB, and unregisters itself once the queue and all slots are empty.
 */
using System.Collections.Generic;
using UnityEngine;
using EldaTor;

public abstract class ObjectPoolBase
{
    public const string IK_DOWNLOAD_PROCESS_KEY = "IK_DOWNLOAD_PROCESS_KEY";
    /// <summary>
    /// Life an entry gets above the current clock when added; with 1, a single DeclineObject
    /// without any access makes it removable.
    /// </summary>
    public const int POOL_OBJECT_LIFE = 1; // 最大生命週期
    /// <summary>
    /// Default cap on entries removed per CheckAndRemoveObjectByLife call.
    /// </summary>
    public const int MAX_DELETE_ONE_LOOP = 10;

    protected class PoolObjectInfo
    {
        public Object obj;
        public int life;
    }

    protected Dictionary<string, PoolObjectInfo> _objpool;
    protected List<string> _downloadList;
    /// <summary>
    /// Fetcher slots and the path each one is loading; a null slot is free, and its name resets to
    /// empty when it clears.
    /// </summary>
    protected UjAb.abFetcher[] _poolFetcher;
    protected string[] _poolFetcherObjName;
    protected bool _bMemFreeAfterDownload;
    /// <summary>
    /// Clock advanced by DeclineObject and compared with each entry's life.
    /// </summary>
    protected int _nLifeDeclineCount;
    /// <summary>
    /// Scratch list of keys to evict, filled during enumeration and cleared after removal.
    /// </summary>
    protected List<string> _removeList;
    protected List<string> _protectedList;
    protected int _nFetcherNum;
    protected int _nFetcherCurrent;

    public ObjectPoolBase()
    {
        _objpool = new Dictionary<string, ObjectPoolBase.PoolObjectInfo>();
        _downloadList = new List<string>();
        _bMemFreeAfterDownload = false;
        _nLifeDeclineCount = 0;
        _removeList = new List<string>();
        _protectedList = new List<string>();
        _nFetcherNum = 5;
        _poolFetcher = new UjAb.abFetcher[5];
        _poolFetcherObjName = new string[5];
        _nFetcherCurrent = 0;
        for (int i = 0; i < 5; i++)
        {
            _poolFetcherObjName[i] = string.Empty;
        }
    }

    /// <summary>
    /// Slot count is nFetcherNum; the parameterless constructor uses 5 slots and no memory free
    /// after downloads.
    /// </summary>
    public ObjectPoolBase(bool bMemFree, int nFetcherNum = 5)
    {
        _objpool = new Dictionary<string, ObjectPoolBase.PoolObjectInfo>();
        _downloadList = new List<string>();
        _bMemFreeAfterDownload = bMemFree;
        _nLifeDeclineCount = 0;
        _removeList = new List<string>();
        _protectedList = new List<string>();
        _nFetcherNum = nFetcherNum;
        _poolFetcher = new UjAb.abFetcher[nFetcherNum];
        _poolFetcherObjName = new string[nFetcherNum];
        _nFetcherCurrent = 0;
        for (int i = 0; i < nFetcherNum; i++)
        {
            _poolFetcherObjName[i] = string.Empty;
        }
    }

    protected List<string> ProtectedList
    {
        get { return _protectedList; }
    }

    public int DownloadListSize
    {
        get
        {
            if (_downloadList != null)
            {
                return _downloadList.Count;
            }
            return 0;
        }
    }

    /// <summary>
    /// True only when every fetcher slot is empty; queued paths are not counted, so
    /// IK_DownloadProcess also checks DownloadListSize.
    /// </summary>
    public bool DownloadComplete
    {
        get
        {
            bool bFlag = true;
            for (int i = 0; i < _nFetcherNum; i++)
            {
                if (_poolFetcher[i] != null)
                {
                    bFlag = false;
                }
            }
            return bFlag;
        }
    }

    /// <summary>
    /// Reads the slot at _nFetcherCurrent, which points at the finished slot while LoadObjFromAB
    /// runs.
    /// </summary>
    public UjAb.abFetcher CurrentFetcher
    {
        get { return _poolFetcher[_nFetcherCurrent]; }
    }

    public string CurrentFetcherObjName
    {
        get { return _poolFetcherObjName[_nFetcherCurrent]; }
    }

    public bool IsExist(string key)
    {
        bool bFlag = false;
        if (_objpool.ContainsKey(key))
        {
            bFlag = true;
        }
        return bFlag;
    }

    public void AddObjectToPool(string key, Object obj)
    {
        // A duplicate key is ignored and the first object stays.
        if (_objpool.ContainsKey(key))
        {
            return;
        }
        // 確保新增的Item都是最長的life
        PoolObjectInfo poolObj = new PoolObjectInfo();
        poolObj.obj = obj;
        // Example: added at clock 3 it gets life 4; one DeclineObject moves the clock to 4 and it
        // becomes removable unless accessed.
        poolObj.life = ObjectPoolBase.POOL_OBJECT_LIFE + _nLifeDeclineCount;
        _objpool.Add(key, poolObj);
    }

    public void ActivateObject(string key)
    {
        // 更新擁有的Object Life
        if (_objpool.ContainsKey(key))
        {
            if (_objpool[key] == null)
            {
                return;
            }
            // Only entries still holding an object gain life; each call adds 1, which carries the
            // entry through one more DeclineObject.
            if (_objpool[key].obj != null)
            {
                _objpool[key].life++;
            }
        }
    }

    /// <summary>
    /// Always advances the clock by one; eviction happens only when bRemoveUnuseObj is true.
    /// Returns the pool size afterwards.
    /// </summary>
    public int DeclineObject(bool bRemoveUnuseObj = false, int nMaxDelete = MAX_DELETE_ONE_LOOP)
    {
        // 檢查並可能移除過期的Item
        _nLifeDeclineCount++;
        if (bRemoveUnuseObj)
        {
            CheckAndRemoveObjectByLife(nMaxDelete);
        }
        return _objpool.Count;
    }

    public Object GetObject(string key)
    {
        Object obj = null;
        // A miss returns null and leaves all lives untouched.
        if (_objpool.ContainsKey(key) && _objpool[key] != null)
        {
            obj = _objpool[key].obj;
            // 這邊必須要激活這個Object
            ActivateObject(key);
        }
        return obj;
    }

    /// <summary>
    /// Keys are collected first and removed after the loop because a Dictionary cannot be changed
    /// while enumerated. At most nMaxDelete entries go per call, in dictionary order, and the
    /// return value is how many remain.
    /// </summary>
    public int CheckAndRemoveObjectByLife(int nMaxDelete = MAX_DELETE_ONE_LOOP)
    {
        int nDeleteCount = 0;
        foreach (KeyValuePair<string, PoolObjectInfo> pair in _objpool)
        {
            if (nDeleteCount >= nMaxDelete) // 刪到上限停止
            {
                break;
            }
            if (_protectedList.Contains(pair.Key))
            {
            }
            if (pair.Value.life <= _nLifeDeclineCount
                && _protectedList.Contains(pair.Key) == false)
            {
                // 刪掉生命週期減為負數的物件 , 以_nDeclineCount標記物件經過時間 , POOL_OBJECT_LIFE+_nDeclineCount標記物件目前生命值                
                _removeList.Add(pair.Key);
                nDeleteCount++;
            }
        }
        for (int i = 0; i < _removeList.Count; i++)
        {
            if (_objpool.ContainsKey(_removeList[i]))
            {
                // Drops the object reference before the entry itself is removed.
                _objpool[_removeList[i]].obj = null;
                _objpool.Remove(_removeList[i]);
            }
        }
        _removeList.Clear();

        return _objpool.Count;
    }

    // 下載相關

    public void AddPathToDownloadList(string path)
    {
        // A path is skipped only while it is still queued; once a fetcher takes it, the same path
        // can be queued again.
        if (_downloadList.Contains(path))
        {
            return;
        }
        _downloadList.Add(path);
        // Registered once under IK_DOWNLOAD_PROCESS_KEY with DOWNLOAD_DELAY_TIME;
        // IK_DownloadProcess unregisters it when all work is done.
        if (Main.Instance.IkContain(IK_DOWNLOAD_PROCESS_KEY) == false)
        {
            Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData(IK_DOWNLOAD_PROCESS_KEY, DOWNLOAD_DELAY_TIME,
                IK_DownloadProcess));
        }
    }

    /// <summary>
    /// True only while the path waits in the queue, not while a fetcher is loading it.
    /// </summary>
    public bool IsDownloading(string key)
    {
        bool bFlag = false;
        if (_downloadList.Contains(key))
        {
            bFlag = true;
        }
        return bFlag;
    }

    protected const float DOWNLOAD_DELAY_TIME = 0.01f;

    protected abstract void LoadObjFromAB();

    /// <summary>
    /// Returns the text after the last slash; LastIndexOf gives -1 when there is none, so
    /// Substring(0) keeps the whole path. Example: a/b/c gives c.
    /// </summary>
    public string GetABName(string path)
    {
        string name = path;
        int nLastSlash = name.LastIndexOf("/") + 1;
        if (nLastSlash >= 0)
        {
            name = name.Substring(nLastSlash);
        }
        return name;
    }

    // IK_FuncArgs : void (object args)
    private void IK_DownloadProcess(object args)
    {
        // Stops only when nothing is queued and every slot is free, then frees cached memory if
        // the pool was built with bMemFree.
        if (DownloadListSize <= 0 && DownloadComplete)
        {
            // 所有剩餘下載完畢
            Main.Instance.IkUnRegInvoke(IK_DOWNLOAD_PROCESS_KEY);
            if (_bMemFreeAfterDownload)
                UjUtils.MemFree(UjUtils.eMemFree.HardCacheSystemMemory);
            return;
        }

        // Wraps the round-robin index; with 5 slots, each slot is visited every fifth call.
        if (_nFetcherCurrent >= _nFetcherNum)
        {
            _nFetcherCurrent = 0;
        }
        // A free slot takes the oldest queued path; a fetcher started here is also checked for
        // completion in the same call.
        if ((object) _poolFetcher[_nFetcherCurrent] == null && _downloadList.Count > 0)
        {
            _poolFetcher[_nFetcherCurrent] = new UjAb.abFetcher(_downloadList[0], -1, false);
            _poolFetcherObjName[_nFetcherCurrent] = _downloadList[0];
            // 下載完成後要讀檔以確認此檔完成 , 和生成物件
            _downloadList.RemoveAt(0);
        }
        // A done fetcher leaves its slot whether or not it brought a bundle; LoadObjFromAB reports a failed one.
        if ((object) _poolFetcher[_nFetcherCurrent] != null && _poolFetcher[_nFetcherCurrent].IsDone())
        {
            // 下載完成
            LoadObjFromAB();
            _poolFetcher[_nFetcherCurrent].unload();
            _poolFetcher[_nFetcherCurrent] = null;
            _poolFetcherObjName[_nFetcherCurrent] = string.Empty;
        }
        _nFetcherCurrent++;
    }
}
