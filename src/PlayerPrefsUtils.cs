/*
 * Stores any JsonUtility-serializable object as a JSON string under a PlayerPrefs key and reads it
 * back; HasKey reports whether the stored string parses to a non-null object.
 */
using UnityEngine;

public static class PlayerPrefsUtils
{
    //セット
    public static void SetObject<T>(string key, T obj)
    {
        var json = JsonUtility.ToJson(obj);
        PlayerPrefs.SetString(key, json);
    }

    //ゲット
    public static T GetObject<T>(string key)
    {
        return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
    }

    //存在チェック
    public static bool HasKey<T>(string key)
    {
        var object_ = JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
        return object_ != null;
    }
}
