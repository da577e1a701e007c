// Replacement for the outside PlayerPrefsX helper: keeps an int array in PlayerPrefs as one
// comma-separated string.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static int[] GetIntArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        return stored == "" ? new int[0] : stored.Split(',').Select(int.Parse).ToArray();
    }

    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }
}
