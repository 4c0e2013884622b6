/*
 * Static lookups of a column count and a class name for each file name, backed by two public
 * dictionaries that other code fills. Unknown names return 0 or an empty string instead of
 * throwing.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DesignFile
{
    public static Dictionary<string, int> fileName2ColCountMap = new Dictionary<string, int>();
    public static Dictionary<string, string> fileName2ClassNameMap = new Dictionary<string, string>();

    public static uint getColCount(string fileName)
    {
        // The check avoids KeyNotFoundException for unknown names, and the stored int is cast to
        // uint on return.
        if (fileName2ColCountMap.ContainsKey(fileName))
            return (uint)fileName2ColCountMap[fileName];
        return 0;
    }

    public static string getClassName(string fileName)
    {
        if (fileName2ClassNameMap.ContainsKey(fileName))
            return fileName2ClassNameMap[fileName];
        return string.Empty;
    }

    public static string StringByItem
    {
        get { return _GetLanguageDes("des_StringByItem"); }
    }
    public static string DefString
    {
        get { return _GetLanguageDes("des_DefString"); }
    }

    private static string _GetLanguageDes(string designName)
    {
        return designName;
    }
}
