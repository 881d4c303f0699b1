/*
 * Reads and writes the user's settings in PlayerPrefs, with booleans stored as integers.
 */
using UnityEngine;

/// <summary>
/// The user's settings, kept in PlayerPrefs under the key constants below.
/// </summary>
public static class SettingsManager
{
    public const string lastUsedMode = "lastUsedMode";
    public const string isMusicMuted = "isMusicMuted";
    public const string isMusicLoop = "isMusicLoop";
    public const string CurrentSong = "CurrentSong";

    public static int GetInt(string key)
    {
        // A missing key reads as 0, so unset booleans read false.
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Saves after every write, so each change is stored right away.
        PlayerPrefs.Save();
    }

    public static bool GetBoolean(string key)
    {
        // Any nonzero value counts as true.
        return GetInt(key) != 0;
    }

    public static void SetBoolean(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }
}
