// Stand-in for the PlayerPrefsX helper: bools and string arrays kept in PlayerPrefs.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    // Each string is stored as its length, ':' and the string itself.
    public static void SetStringArray(string key, string[] values)
    {
        var sb = new StringBuilder();
        foreach (var v in values)
            sb.Append((v ?? "").Length).Append(':').Append(v);
        PlayerPrefs.SetString(key, sb.ToString());
    }

    public static string[] GetStringArray(string key)
    {
        var list = new List<string>();
        string s = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : "";
        for (int i = 0; i < s.Length;)
        {
            int colon = s.IndexOf(':', i);
            int n = int.Parse(s.Substring(i, colon - i));
            list.Add(s.Substring(colon + 1, n));
            i = colon + 1 + n;
        }
        return list.ToArray();
    }
}
