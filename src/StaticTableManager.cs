/*
 * Caches design tables keyed by their type name. Missing tables are loaded either synchronously
 * from local assets or, when asset bundles are in use and the file has a bundle version, through a
 * coroutine. Callers request a table with LoadDesign or CheckAndLoadDesign, poll LoadDesignFinish
 * or LoadDesignAllFinish, then read it with GetStaticTable. Each loaded table runs three setup
 * methods by reflection before it is cached, and all state is static and shared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UjAb;
using System.Reflection;

public sealed class StaticTableManager
{
    public static string langPath = string.Empty;

    /// <summary>
    /// Loaded tables by type name; having a key here means loading finished, even when the stored
    /// value is null.
    /// </summary>
    private static Dictionary<string, object> tables = new Dictionary<string, object>();
    /// <summary>
    /// Type names whose bundle coroutine has started but not yet succeeded.
    /// </summary>
    private static Dictionary<string, bool> _loadings = new Dictionary<string, bool>();
    static private MonoBehaviour _downloadMono = null;

    static private string _assetPathBase = string.Empty;

    /// <summary>
    /// Gains one line for each failed bundle fetch, until DropAll clears it.
    /// </summary>
    public static string bErrorMsg = string.Empty;

    public static MonoBehaviour DownloadMono
    {
        get { return _downloadMono; }
        set { _downloadMono = value; }
    }


    public int TableCount
    {
        get { return tables.Count; }
    }

    public static int LoadingCount
    {
        get { return _loadings.Count; }
    }

    public static string assetPathBase
    {
        set
        {
            _assetPathBase = value;
        }
    }

    public static void DropAll()
    {
        bErrorMsg = string.Empty;
        tables.Clear();
        _loadings.Clear();
    }

    /// <summary>
    /// Removes the entry keyed by the type name with every "Row" removed, as GetMainNameByClassName
    /// produces.
    /// </summary>
    public static void DropTable<T>()
    {
        String className = typeof(T).ToString();

        string name = GetMainNameByClassName(className);
        tables.Remove(name);
        if (_loadings.ContainsKey(name))
        {
            _loadings.Remove(name);
        }
    }

    public static string GetMainNameByClassName(string className)
    {
        return className.Replace("Row", string.Empty);
    }

    public static System.Type GetTableClassType(string className)
    {
        System.Type stype = Type.GetType(className);
        return stype;
    }

    /// <summary>
    /// Returns default(T) until the table is in the cache.
    /// </summary>
    public static T GetStaticTable<T>()
    {
        string FileName = typeof(T).ToString();

        if (!LoadDesignFinish(FileName))
        {
            return default(T);
        }

        T table = (T)tables[FileName];

        return table;
    }

    /// <summary>
    /// Runs ZipLists, InitialItems and Initial on the table in that order. T must declare all three
    /// as public and parameterless, because GetMethod returns null otherwise and Invoke then
    /// throws. A null table is logged and yields default.
    /// </summary>
    private static T InitializeTable<T>(object aTable, string assetPath)
    {
        if (aTable != null)
        {
            {
                MethodInfo miZipLists = typeof(T).GetMethod("ZipLists");
                miZipLists.Invoke(aTable, new object[] { });
            }

            {
                MethodInfo miInitialItems = typeof(T).GetMethod("InitialItems");
                miInitialItems.Invoke(aTable, new object[] { });
            }

            {
                MethodInfo miInitial = typeof(T).GetMethod("Initial");
                miInitial.Invoke(aTable, new object[] { });
            }

            return (T)aTable;
        }
        else
        {
            Debug.LogError(String.Format("CANNOT load file[{1}] for table[{0}].", typeof(T), assetPath));
            return default(T);
        }
    }

    /// <summary>
    /// Returns the table if it is cached; otherwise it starts a load and returns default, so
    /// callers poll. Even a synchronous load returns default on this call and the table on the
    /// next.
    /// </summary>
    public static T CheckAndLoadDesign<T>()
    {
        String FileName = typeof(T).ToString();
        if (LoadDesignFinish(FileName))
        {
            return GetStaticTable<T>();
        }
        else
        {
            LoadDesign<T>();
            return default(T);
        }
    }

    public static void LoadDesign<T>()
    {
        String FileName = typeof(T).ToString();

        if (LoadDesignFinish(FileName))
        {
            return;
        }

        // A bundle load already running for this type is not started a second time.
        if (_loadings.ContainsKey(FileName))
        {
            return;
        }

        if (UjApplicationSetting.IsLoadFromAssetBundle)
        {
            string downloadFileName = GetDownloadFilePath(FileName);

            // A version of -1 means the file has no bundle entry, so loading falls through to
            // local assets.
            int abVersion = AbVersionHolder.Instance.GetAbVersion(downloadFileName);
            if (abVersion != -1)
            {
                // The coroutine host is the first MonoBehaviour on "_GameEntry", found once and
                // then reused.
                if (_downloadMono == null)
                {
                    GameObject downloadGameObj = GameObject.Find("_GameEntry");
                    if (downloadGameObj == null)
                    {
                        Debug.LogError("StaticTableManager::LoadDesign downloadGameObj is null");
                        return;
                    }
                    _downloadMono = downloadGameObj.GetComponent<MonoBehaviour>();
                    if (_downloadMono == null)
                    {
                        Debug.LogError("StaticTableManager::LoadDesign downloadMono is null");
                        return;
                    }
                }

                // StartCoroutine runs the coroutine up to its first yield at once, so the
                // _loadings entry exists before this method returns.
                _downloadMono.StartCoroutine(Co_loadScriptData<T>(FileName));

                return;
            }
        }

        if (_assetPathBase == String.Empty)
        {
            _assetPathBase = "Assets/_design/json_pack/";
        }

        string resourceFile = String.Empty;
        object aTable = null;

        // Tries the project asset path first, then the same name under Resources "json_pack/"; the
        // result is cached even if neither load found it.
        resourceFile = _assetPathBase + langPath + FileName + ".asset";

        aTable = Resources.LoadAssetAtPath(resourceFile, typeof(T));

        if (aTable == null)
        {
            resourceFile = "json_pack/" + langPath + FileName;
            aTable = Resources.Load(resourceFile, typeof(T));
        }

        aTable = InitializeTable<T>(aTable, resourceFile);
        _addAssetToCache(aTable, FileName);
    }

    /// <summary>
    /// With langPath "en/", the path ends in "en/&lt;name&gt;_en": the language folder plus that
    /// folder name without its last character.
    /// </summary>
    private static string GetDownloadFilePath(string fileName)
    {
        var path = AssetbundlePath.designJsonPack + langPath + fileName;
        if (!String.IsNullOrEmpty(langPath))
        {
            path += "_" + langPath.Substring(0, langPath.Length - 1);
        }
        return path;
    }

    static IEnumerator Co_loadScriptData<T>(string fileName)
    {
        // packFile appears only in the error message from InitializeTable.
        string packFile = AssetbundlePath.designJsonPack + langPath + fileName;
        {
            string dstFile = GetDownloadFilePath(fileName);

            abFetcher fetcher = new abFetcher(dstFile, -1, false);
            _loadings.Add(fileName, true);
            while (!fetcher.IsReady)
            {
                yield return null;
            }

            // On success the table is loaded, set up and cached, the bundle is released and the
            // loading mark is cleared. A failed fetch keeps its mark, so LoadDesignAllFinish stays
            // false and PrintWhichTableNotFinish lists it.
            if (fetcher.usable)
            {
                object obj = null;

                {
                    obj = (T)(object)fetcher.assetBundle.Load(fileName, typeof(T));
                    obj = InitializeTable<T>(obj, packFile);
                    _addAssetToCache(obj, fileName);

                    fetcher.unload();

                    if (_loadings.ContainsKey(fileName))
                    {
                        _loadings.Remove(fileName);
                    }
                }
            }
            else
            {
                Debug.LogError("[" + fileName + "] " + fetcher.error);
                string prevMsg = bErrorMsg;
                bErrorMsg = prevMsg + "\n[" + fileName + "] " + fetcher.error;
                fetcher.unload();
            }
        }
    }

    /// <summary>
    /// Adds or overwrites, so a reload replaces the cached table.
    /// </summary>
    static private void _addAssetToCache(object obj, string FileName)
    {
        if (tables.ContainsKey(FileName) == false)
        {
            tables.Add(FileName, obj);
        }
        else
        {
            tables[FileName] = obj;
        }
    }

    public static bool LoadDesignFinish(string designFile)
    {
        return tables.ContainsKey(designFile);
    }

    /// <summary>
    /// Returns true when no load is marked as in progress; every entry is added with the value
    /// true.
    /// </summary>
    public static bool LoadDesignAllFinish()
    {
        foreach (var each in _loadings)
        {
            if (each.Value == true)
            {
                return false;
            }
        }

        return true;
    }

    public static void PrintWhichTableNotFinish()
    {
        foreach (var each in _loadings)
        {
            if (each.Value == true)
            {
                Debug.LogWarning(each.Key + " == null !!");
            }
        }
    }
}
