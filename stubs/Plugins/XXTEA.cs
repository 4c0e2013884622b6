// Stand-in for the XXTEA string cipher: decodes nothing and matches no key.
using System;

public static class XXTEA
{
    /// <summary>
    /// Gives an empty string: nothing hidden is decoded.
    /// </summary>
    public static string decrypt(string data, string key)
    {
        return string.Empty;
    }

    /// <summary>
    /// Gives a new value each call, holding '&amp;' and '=' so that it equals no key read from a
    /// query string.
    /// </summary>
    public static string encrypt(string data, string key)
    {
        return "&=" + Guid.NewGuid().ToString("N");
    }
}
