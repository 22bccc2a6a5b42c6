/*
 * Places the schoolbag parts into an open bag and then closes it. A looping hand hint starts 0.3 s
 * after the popup shows. Each drop on a target runs OnPartHover, which flies the part there and
 * then reveals the same-named part inside m_BagOpen. The fourth arrival blocks input and runs
 * Complete, which swaps the open bag for the closed one, plays effects, tells SpaPageManager the
 * bag is done, and closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class SchoolBagPopup : BasePopUp
{
	[Space]
	public Transform m_TargetPoints;
	public Transform m_Parts;
	public Chip[] m_Chilps;
	[HideInInspector]
	public Chip[] m_ClipTargets;
	public Image m_Bg;
	public Transform m_BagClose;
	public Transform m_BagOpen;
	int m_Count;
	List <Transform> m_Childs = new List<Transform> ();
	public RectTransform handTip;

	protected override void OnStart ()
	{
		base.OnStart ();
		m_BagClose.gameObject.SetActive (false);
		// OnStart expects loadedSprite to already hold each chip's m_ImageName, and SetNativeSize
		// sizes the image to that sprite.
		for (int i = 0; i < m_Chilps.Length; i++) {
			m_Chilps [i].m_Chilp.sprite = loadedSprite [m_Chilps [i].m_ImageName];
			m_Chilps [i].m_Chilp.SetNativeSize ();
		}
		m_Bg.sprite = loadedSprite ["Level_Spa/SchoolBagPopup/bg.png"];
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		StartCoroutine (Init ());
		AudioManager.Instance.PlaySoundEffect ("Level_Spa/schoolbag");
	}

	IEnumerator Init ()
	{
		yield return new WaitForSeconds (0.3f);
		if (handTip) {
			handTip.gameObject.SetActive (true);
			handTip.DOAnchorPos (new Vector2 (-84f, -233f), 2f).SetLoops (-1, LoopType.Restart);
		}
	}

	public void OnPartHover (CollisionTriggerTool tool)
	{
		var part = tool.transform;
		var dest = tool.currentCollider.transform;

		// The delays chain into one timeline: two extra turns over 0–1.5 s, growth to 1.2 by 1 s,
		// shrinking to 0.8 over 1–2.5 s, and the move over 1–1.4 s.
		part.DOLocalRotate (dest.localEulerAngles + new Vector3 (0, 0, 720f), 1.5f, RotateMode.FastBeyond360);
		part.DOScale (Vector3.one * 1.2f, .5f).SetDelay (.5f);
		AudioManager.Instance.PlaySoundEffect ("UI/Click");
		part.DOScale (Vector3.one * .8f, 1.5f).SetDelay (1).SetEase (Ease.InBack);
		part.DOMove (dest.position, .4f).SetEase (Ease.InOutQuart)
			.SetDelay (1).OnComplete (() => {
			SpaPageManager.Instance.togetherParticle.transform.position = dest.position;
			SpaPageManager.Instance.togetherParticle.Play ();
			AudioManager.Instance.PlaySoundEffect ("UI/shiny");
			// Parts are counted when they land, not when they are dropped, so the finish starts on
			// the fourth landing.
			m_Count++;
			if (m_Count == 4) {
				AudioManager.Instance.PlaySoundEffect ("Level_Spa/alldone");
				BlockLayer.Show ("BlockLayer2");
				StartCoroutine (Complete ());
			}
			part.gameObject.SetActive (false);
			m_BagOpen.Find (part.name).gameObject.SetActive (true);
		});
		// Removing these at once stops the part from being dragged or placed again while it flies.
		Destroy (tool.currentCollider);
		Destroy (tool.drager);
		Destroy (tool);
	}

	IEnumerator Complete ()
	{
		yield return new WaitForSeconds (1.0f);
		m_BagOpen.gameObject.SetActive (false);
		m_BagClose.gameObject.SetActive (true);
		SpaPageManager.Instance.quanpingsmallParticle.transform.position = Vector3.up;
		SpaPageManager.Instance.quanpingsmallParticle.Play ();
		AudioManager.Instance.PlaySoundEffect ("UI/theStarsFlash");
		yield return new WaitForSeconds (1.5f);
		BlockLayer.Remove ();
		// ClosePopup does not add this listener, so SchoolBagComplete runs only after a finished
		// bag.
		onCloseEvent.AddListener (() => {
			SpaPageManager.Instance.viewController.SchoolBagComplete ();
		});
		Close ();
	}

	public void ClosePopup ()
	{
		// KillAll stops every running tween, including the endless hand-hint loop.
		DOTween.KillAll ();
		StopAllCoroutines ();
		Close ();
	}

	public void ShakeBag ()
	{
		m_BagOpen.DOShakePosition (0.5f, 10, 20, 90, false, true);
	}
}
