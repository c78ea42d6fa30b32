/*
 * Wraps PlayerPrefs: each getter returns the stored value, or the caller's default when the key is
 * missing. Each setter writes its value to PlayerPrefs immediately.
 */
using UnityEngine;

/// <summary>
/// Saved values, kept through PlayerPrefs.
/// </summary>
public class StorageManager : ManagerBase<StorageManager>
{
    private StorageManager()
    {
    }

    public int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public float GetFloat(string key, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
