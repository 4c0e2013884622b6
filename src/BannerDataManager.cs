/*
 * Keeps banner entries (id, file name, link) keyed by id, supports lookup and removal by id, and
 * returns the entries as a fresh list.
 */
using System.Collections.Generic;
public class BannerDataManager  
{
    public BannerDataManager()
    {
        
    }

    private Dictionary<string , BannerData > _bannerDataList = new Dictionary<string , BannerData >();


    //AddBannerData
    public void AddBannerData(BannerData bannerData)
    {
        if(bannerData == null)
        {
            return;
        }

        // Dictionary.Add would throw on a duplicate id, so an existing id is routed to
        // UpdateBannerData instead of being added.
        BannerData tmp = GetBannerData(bannerData.id);
        if(tmp != null)
        {
            UpdateBannerData(bannerData.id, bannerData);
            return;
        }
        
        _bannerDataList.Add(bannerData.id , bannerData);
    }

    //UpdateBannerData
    public void UpdateBannerData(string ID , BannerData bannerData)
    {
        if(bannerData == null)
        {
            return;
        }

        BannerData tmp = GetBannerData(ID);
        if(tmp == null)
        {
            return;
        }
    }

    //GetBannerData
    public BannerData GetBannerData(string ID)
    {
        if(!_bannerDataList.ContainsKey(ID))
        {
            return null;
        }

        return _bannerDataList[ID];
    }

    //RemoveBannerData
    public bool RemoveBannerData(string ID)
    {
        // Returns false when the id is absent and true after removing it.
        if(!_bannerDataList.ContainsKey(ID))
        {
            return false;
        }

        _bannerDataList.Remove(ID);
        return true;
    }

    //getBannerList
    public List<BannerData>  getBannerList()
    {
        // Builds a new list in the dictionary's enumeration order, so changes to the list leave
        // the manager untouched.
        List<BannerData> list = new List<BannerData>();
        foreach( KeyValuePair< string, BannerData >  kvp in _bannerDataList )
        {
            list.Add(kvp.Value);
        }

        return list;
    }

    //GetCount
    public int Count
    {
        get 
        {
            return _bannerDataList.Count;
        }
    }

    public void ClearAllBannerData()
    {
        _bannerDataList.Clear();
    }
}


/// <summary>
/// A plain holder whose constructor sets all three fields as given.
/// </summary>
public class BannerData
{
    public string id ;
    public string filename;
    public string link;

    public BannerData(string _id , string _filename , string _link)
    {
        id = _id;
        filename = _filename;
        link = _link;
    }

}
