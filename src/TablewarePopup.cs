/*
 * Builds a tableware set in the chosen style from loose parts. OnSelectSytle blocks input, finds
 * the Select{index} root and loads eight part sprites into both its Parts and Top images.
 * LoadCallback counts the loads down, and the last one unblocks input and starts Init. Init
 * removes the style picker, moves each part to its same-named pose under BottomPart, and then
 * turns dragging on. Each drop on a target runs OnPartHover, which lights the matching Top image
 * and counts it. When every BottomPart point is filled, Complete queues the style change and the
 * one-time level-progress step for when the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class TablewarePopup : BasePopUp
{
	[Space]
	public Transform styles;
	public Transform bgKuang;
	Transform m_Top;
	Transform m_Parts;
	Transform m_BottomPosints;
	int m_Count;
	int m_StyleIndex;
	/// <summary>
	/// Number of loads still pending; OnSelectSytle sets it to 16, that is 8 parts times 2 images.
	/// </summary>
	int m_LoadCount;
	// Every sprite loaded for the parts, freed with the popup.
	List<Sprite> m_LoadedSprites = new List<Sprite> ();
	public RectTransform handTip;
	Transform m_SelectedStyleRoot;
	protected override void OnStart ()
	{
		base.OnStart ();
		styles.Find ("Style1").GetComponent <Image> ().sprite = loadedSprite ["Level_RoomClean/Tableware/Select/1.png"];
		styles.Find ("Style2").GetComponent <Image> ().sprite = loadedSprite ["Level_RoomClean/Tableware/Select/2.png"];
		styles.Find ("Style3").GetComponent <Image> ().sprite = loadedSprite ["Level_RoomClean/Tableware/Select/3.png"];
		styles.Find ("Style4").GetComponent <Image> ().sprite = loadedSprite ["Level_RoomClean/Tableware/Select/4.png"];
		GamePageManager.gamePageInstance.ResetSoundRandCount ("default");
	}


	protected override void OnUnlockContents ()
	{
		base.OnUnlockContents ();

		// Passing true also unlocks buttons that are inactive.
		foreach (var toolIcon in styles.GetComponentsInChildren<ToolIconButton>(true)) {
			toolIcon.Unlock (false);
		}
	}
	IEnumerator Init ()
	{
		yield return new WaitForSeconds (0.5f);
		if (styles) {
			Destroy (styles.gameObject);
		}
		bgKuang.gameObject.SetActive (true);
		m_Parts.parent.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		AudioManager.Instance.PlaySoundEffect ("Common/cracking");
		for (int i = 0; i < m_Parts.childCount; i++) {
			var part = m_Parts.GetChild (i);
			// Each part needs a child of the same name under BottomPart, whose local position,
			// scale and rotation become its resting pose.
			var endTransform = m_BottomPosints.Find (part.name);
			part.DOLocalMove (endTransform.localPosition, 2f).SetEase (Ease.InOutQuart);
			part.DOScale (endTransform.localScale, 2f);
			part.DOLocalRotate (endTransform.localEulerAngles, 2f, RotateMode.FastBeyond360);
			// Dragging stays off during the 2 s fly-in and is turned back on after the matching 2
			// s wait.
			part.GetComponent <UGUIDrag> ().enabled = false;
		}
		yield return new WaitForSeconds (2f);
		for (int i = 0; i < m_Parts.childCount; i++) {
			var part = m_Parts.GetChild (i);
			part.GetComponent <UGUIDrag> ().enabled = true;
		}
		handTip.gameObject.SetActive (true);
		handTip.DOAnchorPos (new Vector2 (40f, 137f), 2f).SetLoops (-1, LoopType.Restart);
	}

	public void OnSelectSytle (int index)
	{
		GamePageManager.gamePageInstance.SetSounds (new string[] {
			"Common/nice",
			"Common/perfect",
			"Common/sparkling",
			"Common/stunning",
		});
		GamePageManager.gamePageInstance.PlayRandomSound ("default");

		m_StyleIndex = index;
		BlockLayer.Show ("BlockLayer2");
		// For example, index 2 finds "Select2" under the popup's container.
		var root = container.Find ("Select" + index);
		m_SelectedStyleRoot = root;
		m_Top = root.Find ("Top");
		m_Parts = root.Find ("Parts");
		m_BottomPosints = root.Find ("BottomPart");
		var length = 8;
		// Every path is loaded twice, once for the Parts image and once for the Top image, so 16
		// callbacks are expected.
		m_LoadCount = length * 2;
		for (int i = 1; i <= length; i++) {
			if (i <= length) {
				// For example, index 3 and i = 5 give "Level_RoomClean/Tableware/Part/3_5.png".
				var path = "Level_RoomClean/Tableware/Part/" + index + "_" + i + ".png";
				StartCoroutine (LoadSpriteAndReplace (path, m_Parts.Find ("Part" + i).GetComponent <Image> (), LoadCallback));
				StartCoroutine (LoadSpriteAndReplace (path, m_Top.Find ("Part" + i).GetComponent <Image> (), LoadCallback));
			}
		}
	}

	void LoadCallback (Sprite t)
	{
		// Both copies of each sprite are kept so that OnDestroy can free them.
		m_LoadedSprites.Add (t);
		m_LoadCount--;
		if (m_LoadCount == 0) {
			BlockLayer.Remove ();
			StartCoroutine (Init ());
		}
	}

	public void OnPartHover (CollisionTriggerTool tool)
	{
		var part = tool.transform;
		var dest = tool.currentCollider.transform;
		// Timeline: the move runs over 0–0.5 s, growth to 0.7 over 0.5–1 s, and the shrink to 0.5
		// and the two extra turns over 1–2.5 s; OnComplete fires at 2.5 s.
		part.DOMove (dest.position, .5f);
		part.DOScale (Vector3.one * .7f, .5f).SetDelay (.5f);
		HideFlashTips ();
		AudioManager.Instance.PlaySoundEffect ("UI/Click");
		part.DOScale (Vector3.one * .5f, 1.5f).SetDelay (1).SetEase (Ease.InBack);
		part.DOLocalRotate (dest.localEulerAngles + new Vector3 (0, 0, 720f), 1.5f, RotateMode.FastBeyond360)
            .SetEase (Ease.InOutQuart)
            .SetDelay (1).OnComplete (() => {
			// This puts the dragged transform back under the parent it had before the drag.
			tool.drager.dragTarget.SetParent (tool.drager.prevParent);
			RoomCleanManager.Instance.togetherParticle.transform.position = dest.position;
			RoomCleanManager.Instance.togetherParticle.Play ();
			AudioManager.Instance.PlaySoundEffect ("UI/shiny");
			// Full white at full alpha shows the placed piece's copy in the Top layer.
			m_Top.Find (part.name).GetComponent <Image> ().color = new Color32 (255, 255, 255, 255);
			part.gameObject.SetActive (false);
			m_Count++;
			// With eight BottomPart points, the eighth landing ends the puzzle.
			if (m_Count == m_BottomPosints.childCount) {
				Destroy (m_Parts.gameObject);
				m_Top.gameObject.SetActive (true);
				BlockLayer.Show ("BlockLayer2");
				StartCoroutine (Complete ());
			}
		});
		Destroy (tool.currentCollider);
		Destroy (tool.drager);
		Destroy (tool);
	}

	IEnumerator Complete ()
	{
		yield return new WaitForSeconds (1.0f);
		RoomCleanManager.Instance.quanpingsmallParticle.transform.position = Vector3.up * .5f;
		RoomCleanManager.Instance.quanpingsmallParticle.Play ();
		AudioManager.Instance.PlaySoundEffect ("UI/theStarsFlash");
		yield return new WaitForSeconds (1.5f);
		BlockLayer.Remove ();
		onCloseEvent.AddListener (() => {
			RoomCleanManager.Instance.viewController.ChangeTablWare (m_StyleIndex);
			// The STEP_5 flag lets the particles, CheckLevelComplete and sound run only the first
			// time a tableware style is finished; ChangeTablWare runs on every finish.
			if (!RoomCleanManager.Instance.STEP_5) {
				RoomCleanManager.Instance.STEP_5 = true;
				RoomCleanManager.Instance.quanpingParticle.Play ();
				RoomCleanManager.Instance.CheckLevelComplete (true);
				AudioManager.Instance.PlaySoundEffect ("UI/magic");
			}
		});
		Close ();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		GamePageManager.gamePageInstance.ResetSoundRandCount ("default");
		// Finished or not, the part sprites and textures go with the popup.
		foreach (var sprite in m_LoadedSprites) {
			if (sprite) {
				// The texture is freed first because it is read through the sprite, which cannot
				// be done once the sprite is destroyed.
				DestroyImmediate (sprite.texture);
				DestroyImmediate (sprite);
			}
		}
	}

	public void ShowFlashTips ()
	{
	}

	public void HideFlashTips ()
	{
	}

	public void ClosePopup ()
	{
		// This also stops the endless hand-hint loop and any parts in flight, across the whole
		// game.
		DOTween.KillAll ();
		StopAllCoroutines ();
		Close ();
	}
}
