using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story's talk bubbles: the Images "Left" and "Right" show a line's picture while its voice
/// plays, one at a time; the child "BtnNext" runs onNext when clicked.
/// </summary>
public class TalkUIController : MonoBehaviour
{
    public Action onNext;

    private Image m_Left;
    private Image m_Right;
    private GameObject m_BtnNext;

    void Awake()
    {
        m_Left = transform.Find("Left").GetComponent<Image>();
        m_Right = transform.Find("Right").GetComponent<Image>();
        m_BtnNext = transform.Find("BtnNext").gameObject;
        // A click reaches the components of the object clicked; iapShopType None never locks it.
        m_BtnNext.AddComponent<ToolIconButton>().onClick.AddListener(OnNextClick);
        Hide();
    }

    // The last two arguments choose the bubble's look, which is not drawn here.
    public void ShowLeft(string image, string voice, bool flip = false, int style = 0)
    {
        Show(m_Left, m_Right, image, voice);
    }

    public void ShowRight(string image, string voice, bool flip = false, int style = 0)
    {
        Show(m_Right, m_Left, image, voice);
    }

    private void Show(Image bubble, Image other, string image, string voice)
    {
        other.gameObject.SetActive(false);
        Sprite sprite = BaseView.LoadSprite(image);
        if (sprite)
        {
            bubble.sprite = sprite;
        }
        bubble.gameObject.SetActive(true);
        AudioManager.Instance.PlaySoundEffect(voice);
    }

    public void Hide()
    {
        m_Left.gameObject.SetActive(false);
        m_Right.gameObject.SetActive(false);
        m_BtnNext.SetActive(false);
    }

    public void ShowNextBtn()
    {
        m_BtnNext.SetActive(true);
    }

    private void OnNextClick(GameObject btn)
    {
        m_BtnNext.SetActive(false);
        if (onNext != null)
        {
            onNext();
        }
    }
}
