/*
 * Loops an Image through a sprite sequence, moving one frame ahead each time more than FrameTime
 * seconds have passed while CanPlay is set, and wrapping to the first frame after the last. When
 * m_UseLoadFrame is on, the frames are built from textures in streaming assets listed in
 * m_FramesPath, and playback waits for m_IsLoad. Clearing CanPlay rewinds to frame 0 and resets
 * the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteFrameAnim : MonoBehaviour
{
    public Image MainSprite;
    public bool m_UseLoadFrame;

    [Header("每帧持续的时间")]
    public float FrameTime = 0.5f;

    [Header("帧图片路径")]
    public string[] m_FramesPath;

    [Header("帧图片")]
    public Sprite[] m_Frames;

    public bool CanPlay;

    [HideInInspector]
    public bool m_IsLoad;

    int CurrentFrameIndex;

    float PastTime;

    int index;

	// Use this for initialization
	void Start ()
    {
		if(!MainSprite)
        {
            MainSprite = GetComponent<Image>();
        }
        if (m_UseLoadFrame)
        {
            m_IsLoad = false;
            StartCoroutine(LoadSprite());
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_UseLoadFrame && !m_IsLoad)
        {
            return;
        }
		if(CanPlay)
        {
            PastTime += Time.deltaTime;
            if (PastTime>FrameTime)
            {
                // With four frames the index runs 0, 1, 2, 3 and then back to 0; the timer is
                // reset to zero and does not carry any overshoot into the next frame.
                if (CurrentFrameIndex >= (m_Frames.Length - 1))
                {
                    CurrentFrameIndex = 0;
                }
                else
                {
                    CurrentFrameIndex++;
                }
                PastTime = 0;
            }
            MainSprite.sprite = m_Frames[CurrentFrameIndex];
        }
        else
        {
            PastTime = 0;
            CurrentFrameIndex = 0;
        }
    }
    public IEnumerator LoadSprite()
    {
        m_Frames = new Sprite[m_FramesPath.Length];
        for (int i = 0; i < m_FramesPath.Length; i++)
        {
            ResManager.Instance.LoadTexture2DFromStreamingAsset(m_FramesPath[i], (t) =>
            {
                if (t)
                {
                    t.wrapMode = TextureWrapMode.Clamp;
                    // Each sprite covers the whole texture, has its pivot at the centre and uses
                    // 100 pixels per unit.
                    m_Frames[i] = Sprite.Create(t, new Rect(0f, 0f, t.width, t.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.FullRect);
                    t.name = m_FramesPath[i];
                }
                else
                {
                    Debug.LogError("SpriteFrameAnim load sprite error!");
                }
            }, false, true);
        }
        m_IsLoad = true;
        yield return new WaitForEndOfFrame();
    }
}
