/*
 * Adds a query that scans every zone row and returns those with a given scene_type value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZoneTable : StaticTable<ZoneRow>
{
    /// <summary>
    /// 根据地图类型获取数据
    /// </summary>
    /// <param name="iType"></param>
    /// <returns></returns>
    public List<ZoneRow> GetItemsBySceneType(int iType)
    {
        // A new list is built on each call, so it is empty, never null, when no row has scene_type
        // equal to iType.
        List<ZoneRow> itemsList = new List<ZoneRow>();
        foreach (KeyValuePair<uint, ZoneRow> item in _data)
        {
            ZoneRow row = item.Value;
            if (iType == row.scene_type)
            {
                itemsList.Add(row);
            }
        }
        return itemsList;
    }
}
