using System;
using UnityEngine;

/// <summary>
/// Level progress kept in PlayerPrefs: the levels open in the order of LEVEL_NAME_LIST as the
/// unlocked map level rises.
/// </summary>
public class UnlockManager
{
    public static readonly UnlockManager instance = new UnlockManager();

    public static readonly string[] LEVEL_NAME_LIST = { "RoomClean", "PartyDecoa", "FacialCare", "Makeup", "Spa" };
    public const int LEVEL_SPA = 4;

    private const string MAP_LEVEL_KEY = "UnlockMapLevel";
    private const string COMPLETE_COUNT_KEY = "LvCompleteCount";

    public int GetUnlockMapLevel()
    {
        return PlayerPrefs.GetInt(MAP_LEVEL_KEY, 1);
    }

    public void SetMapLevel(int level)
    {
        PlayerPrefs.SetInt(MAP_LEVEL_KEY, level);
        PlayerPrefs.Save();
    }

    public void SaveLvCompleteCount()
    {
        PlayerPrefs.SetInt(COMPLETE_COUNT_KEY, PlayerPrefs.GetInt(COMPLETE_COUNT_KEY, 0) + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The level at index i is open when i is below the map level; a name not in the list is open.
    /// </summary>
    public bool IsLevelOpen(string levelName)
    {
        return Array.IndexOf(LEVEL_NAME_LIST, levelName) < GetUnlockMapLevel();
    }
}
