/*
 * Holds a table of T records read from a JSON file whose data array has one object per record with
 * an integer id. LoadFile deserializes each record with LitJson into the parallel lists _idKeys
 * and _values. ZipLists then builds the uint-keyed dictionary that GetItem, GetCount, IsExistId,
 * GetAllID and GetItemsByCondition read, so those lookups see nothing until ZipLists has run.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;

public abstract class StaticTable<T> : ScriptableObject
{
    protected JsonData _jsonData;
    protected Dictionary<uint, T> _data = new Dictionary<uint, T>();
    public List<int> _idKeys = new List<int>();
    public List<T> _values = new List<T>();
	
	public StaticTable() {}
	public StaticTable(string filename) { LoadFile(filename); }

	public Dictionary<uint, T>.KeyCollection GetAllID() { return _data.Keys; }
	public int GetCount() { return _data.Count; }

	/// <summary>
	/// A missing id returns default(T), which is null for reference types.
	/// </summary>
	public T GetItem(uint itemId)
	{
		if (!_data.ContainsKey(itemId))
		{
			return default(T);
		}
		return _data[itemId];
	}

    /// <summary>
    /// Reads the named public property of each record by reflection and keeps those whose value
    /// Equals inValue; an unknown field logs an error and returns null rather than an empty list.
    /// The boxed value is cast to TValue, so for a value-type property TValue must be exactly that
    /// type, such as int for an int property.
    /// </summary>
    public List<T> GetItemsByCondition<TValue>(string field, TValue inValue)
    {
        var _fieldProperty = typeof(T).GetProperty(field);
        if (_fieldProperty == null)
        {
            string _thisTypeName = typeof(T).Name;
            Debug.LogError(string.Format("try to get invalid field: {0} (in class {1})", field, _thisTypeName));
            return null;
        }
       
        var ret = new List<T>();
        foreach (var pair in _data)
        {
            T _item = pair.Value;
            TValue _status = (TValue) _fieldProperty.GetValue(_item, null);
            if (_status.Equals(inValue))
                ret.Add(_item);
        }
        return ret;
    }
    
    public bool IsExistId(uint itemId)
    {
        return _data.ContainsKey(itemId);
    }

    // 讀取檔案錯誤時會 log warning , 不會 break
    public void LoadFile(string filename)
    {        
        if(!File.Exists(filename))
        {
            Debug.LogWarning("LoadFile Fail!!  cannot find file: " + filename + "\n\t maybe something wrong??");
            return;
        }
        
        StreamReader reader = new StreamReader(filename);
        string jsonText = reader.ReadToEnd();
        reader.Close();
        
        _jsonData = JsonMapper.ToObject(jsonText);
        // The top-level object must hold a data array, and each element needs an id field that
        // reads as an int.
        JsonData fullDataArray = _jsonData["data"];

        for (int i = 0; i < fullDataArray.Count; i++)
        {
            var singleData = fullDataArray[i];
            int _id = (int) singleData["id"];

            if (_id < 0)
            {
                Debug.LogWarning(string.Format("Key value less than 0[{0}] in file: {1}", _id, filename));
                continue;
            }

            int intId = (int) _id;

            // Duplicates are checked against every id loaded so far, including earlier LoadFile
            // calls, since the lists are not cleared here; the first record with an id wins.
            if (_idKeys.Contains(intId))
            {
                Debug.LogWarning(string.Format("Dublicated key[{0}] exists in file: {1}", intId, filename));
                continue;
            }

            T newItem = JsonMapper.ToObject<T>(singleData.ToJson());

            // A public method named Initial on the record, if present, is invoked with no
            // arguments right after deserialization.
            MethodInfo initialMethod = newItem.GetType().GetMethod("Initial");
            if (initialMethod != null)
            {
                initialMethod.Invoke(newItem, null);
            }

            _idKeys.Add(intId);
            _values.Add(newItem);
        }
    }

    /// <summary>
    /// Rebuilds _data from the two lists by index; LoadFile only adds ids of 0 or more, so the int
    /// to uint cast keeps their values.
    /// </summary>
    public void ZipLists()
    {
        _data.Clear();
        for (int i = 0; i < _idKeys.Count; i++)
        {
            _data.Add((uint)_idKeys[i], _values[i]);
        }
    }

    public virtual void Initial() { }

    /// <summary>
    /// Calls each record's Initial again; records loaded by LoadFile already had it called once.
    /// </summary>
    public virtual void InitialItems()
    {
        foreach (KeyValuePair<uint, T> pair in _data)
        {
            MethodInfo initialMethod = pair.Value.GetType().GetMethod("Initial");
            if (initialMethod != null)
            {
                initialMethod.Invoke(pair.Value, null);
            }
        }
    }
}
