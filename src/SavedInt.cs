using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs under its key.
/// </summary>
public class SavedInt
{
    string key;

    public SavedInt(string key)
    {
        this.key = key;
    }

    public int GetValue()
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public void SetValue(int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public void AddToValue(int amount)
    {
        SetValue(GetValue() + amount);
    }
}
