using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A storyboard picture with its text and voice; it closes by itself after the given seconds.
/// The prefab holds the picture's Image and a Text.
/// </summary>
public class StoryBoardPopup : BasePopUp
{
    private string m_Image;
    private string m_Text;
    private string m_Sound;
    private float m_Seconds;

    public static StoryBoardPopup ShowStoyBoardWithText(string image, string text, string sound, float seconds)
    {
        StoryBoardPopup popup = Show<StoryBoardPopup>("StoryBoardPopup");
        popup.m_Image = image;
        popup.m_Text = text;
        popup.m_Sound = sound;
        popup.m_Seconds = seconds;
        return popup;
    }

    protected override void OnStart()
    {
        base.OnStart();
        StartCoroutine(LoadSpriteAndReplace(m_Image, GetComponentInChildren<Image>()));
        GetComponentInChildren<Text>().text = m_Text;
        AudioManager.Instance.PlaySoundEffect(m_Sound);
    }

    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine(CloseLater());
    }

    private IEnumerator CloseLater()
    {
        yield return new WaitForSeconds(m_Seconds);
        Close();
    }
}
