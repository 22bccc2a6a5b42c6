using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player that a level is still locked: its Text shows the level's name.
/// </summary>
public class SceneLockPopup : BasePopUp
{
    public static SceneLockPopup Show(string levelName)
    {
        SceneLockPopup popup = Show<SceneLockPopup>("SceneLockPopup");
        popup.GetComponentInChildren<Text>().text = levelName;
        return popup;
    }
}
