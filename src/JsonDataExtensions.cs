// Gives LitJson's JsonData the Contains(key) check the game calls; the LitJson package names it ContainsKey.
using LitJson;

public static class JsonDataExtensions
{
    public static bool Contains(this JsonData data, string key)
    {
        return data.ContainsKey(key);
    }
}
