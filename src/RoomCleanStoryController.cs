/*
 * Plays the room-clean level's opening story. After preloading, it swaps a loaded texture into the
 * start-animation material. A coroutine then runs the animator, phone sounds and a timed series of
 * dialog lines, shows and later hides a skip button, and starts the game. StopStoryAnim cuts this
 * short, and OnDisable puts the material's original texture back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RoomCleanStoryController : BaseView
{
	[Space]
	public SpriteRenderer m_Bg;
	[Space]
	public SpriteRenderer m_Bg2;
	
	public AudioClip m_StoryBgMusic;

	public Animator m_StoryAnimator;

	public Material m_StartAnimMat;
	private Texture m_CachedStartAnimTex;

	[Space]
	public TalkUIController talkUIController;

	public Transform btnSkip;
	
	// ***** config end


	[HideInInspector]
	public bool clickedUnderBed = false;

	public void Init()
	{
		StartPreLoad();
	}

	protected override void PreLoadComplete()
	{
		base.PreLoadComplete();
		// The original texture is cached before it is overwritten, so OnDisable can restore it.
		m_CachedStartAnimTex = m_StartAnimMat.mainTexture;
		m_StartAnimMat.mainTexture = loadedTexture2D["Level_RoomClean/StartAnim.png"];
	}

	public IEnumerator StartStoryAnim()
	{
		AudioManager.Instance.PlayBgMusic(m_StoryBgMusic, true);

		// animator
		m_StoryAnimator.transform.localScale = Vector3.one * 1.1f;
		m_StoryAnimator.Play("animation");
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(3.5f);

		// sfx start
		AudioManager.Instance.PlaySoundEffect("Level_RoomClean/phonemsg", 1f, 0f);
		yield return new WaitForSeconds(1.5f);
		
		AudioManager.Instance.PlaySoundEffect("Level_RoomClean/phonemsg", 1f, 0f);
		yield return new WaitForSeconds(1.5f);

		btnSkip.DOScale(1, 0.7f).SetEase(Ease.OutBack);

		// talk
		DialogManager.GetInstance().SetActive(true);
		
		DialogManager.GetInstance().ShowDialog(0);
		yield return new WaitForSeconds(4);
		DialogManager.GetInstance().ShowDialog(1);
		yield return new WaitForSeconds(3.5f);
		DialogManager.GetInstance().ChangeText(2);
		yield return new WaitForSeconds(3);
		DialogManager.GetInstance().ShowDialog(3);
		yield return new WaitForSeconds(4.5f);
		DialogManager.GetInstance().ShowDialog(4);
		yield return new WaitForSeconds(4);
		DialogManager.GetInstance().ChangeText(5);
		yield return new WaitForSeconds(3);
		DialogManager.GetInstance().ShowDialog(6);
		yield return new WaitForSeconds(3);
		AudioManager.Instance.PlaySoundEffect("Level_RoomClean/phone hang up", 1f, 0f);
		yield return new WaitForSeconds(0.8f);
		DialogManager.GetInstance().ShowDialog(7);
		yield return new WaitForSeconds(2.3f);
		DialogManager.GetInstance().ShowDialog(8);
		yield return new WaitForSeconds(4);

		// This stops clicks on the skip button while it shrinks away.
		btnSkip.GetComponent<Graphic>().raycastTarget = false;
		btnSkip.DOScale(0, 0.75f).SetEase(Ease.InBack).OnComplete(() =>
		{
			btnSkip.gameObject.SetActive(false);
		});
		
		// This call runs only when the whole sequence finishes uninterrupted.
		RoomCleanManager.Instance.StartGame();
	}

	public void StopStoryAnim()
	{
		// If StartStoryAnim was started on this component, it ends here and never reaches its
		// StartGame call.
		StopAllCoroutines();
		
		AudioManager.Instance.StopMusicByPath("Level_Party/swimmingsound");
		
		DialogManager.GetInstance().HideAll();

		// A speed of zero freezes the animator on its current frame.
		m_StoryAnimator.speed = 0;
	}

	private void OnDisable()
	{
		// Unity's object checks skip the restore when preloading never cached a texture or when
		// the material is missing.
		if (m_CachedStartAnimTex && m_StartAnimMat)
		{
			m_StartAnimMat.mainTexture = m_CachedStartAnimTex;
		}
	}
	
}
