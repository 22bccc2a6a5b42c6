using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Decorates a notebook photo. One second bar (stickers, photo, paper or border) is shown at a
/// time; closing reports tool 4 done.
/// </summary>
public class NotebookPopup : BasePopUp
{
	[Space]
	public Transform m_NoteBook;
	/// <summary>
	/// The second content.
	/// </summary>
	public RectTransform secondContent;
	/// <summary>
	/// The m photo icon.
	/// </summary>
	public RectTransform m_PhotoIcon;
	/// <summary>
	/// The m sticker icons.
	/// </summary>
	public RectTransform m_StickerIcons;
	/// <summary>
	/// The m border icons.
	/// </summary>
	public RectTransform m_BorderIcons;
	/// <summary>
	/// The m paper icons.
	/// </summary>
	public RectTransform m_PaperIcons;
	/// <summary>
	/// The m stickers container.
	/// </summary>
	public Transform m_StickersContainer;
	/// <summary>
	/// The m bg.
	/// </summary>
	public Image m_Bg;
	/// <summary>
	/// The m note book bg.
	/// </summary>
	public Image m_NoteBookBg;
	/// <summary>
	/// The m note book border.
	/// </summary>
	public Image m_NoteBookBorder;
	/// <summary>
	/// The m photo paper.
	/// </summary>
	public Image m_PhotoPaper;
	/// <summary>
	/// The m photo.
	/// </summary>
	public Image m_Photo;
	/// <summary>
	/// The m photo border.
	/// </summary>
	public Image m_PhotoBorder;
	/// <summary>
	/// The m note book text.
	/// </summary>
	public Image m_NoteBookText;
	/// <summary>
	/// The diamod sprite mat.
	/// </summary>
	public Material diamodSpriteMat;
	/// <summary>
	/// The diamod Z offset.
	/// </summary>
	float m_DiamodZOffset = -0.1f;
	public RectTransform handTip;

	/// <summary>
	/// Raises the unlock contents event.
	/// </summary>
	protected override void OnUnlockContents ()
	{
		UnlockToolIcons (m_PhotoIcon);
		UnlockToolIcons (m_StickerIcons);
		UnlockToolIcons (m_BorderIcons);
		UnlockToolIcons (m_PaperIcons);
	}

	/// <summary>
	/// All four bars start hidden; only ShowSecondBar reveals one.
	/// </summary>
	void Awake ()
	{
		m_PhotoIcon.gameObject.SetActive (false);
		m_StickerIcons.gameObject.SetActive (false);
		m_BorderIcons.gameObject.SetActive (false);
		m_PaperIcons.gameObject.SetActive (false);
	}

	protected override System.Collections.IEnumerator Start ()
	{
		return base.Start ();
	}

	/// <summary>
	/// Raises the start event.
	/// </summary>
	protected override void OnStart ()
	{
		base.OnStart ();
		m_Bg.sprite = loadedSprite ["Level_Spa/NotebookPopup/bg.png"];
		m_NoteBookBg.sprite = loadedSprite ["Level_Spa/NotebookPopup/notebook_bg.png"];
		m_NoteBookBorder.sprite = loadedSprite ["Level_Spa/NotebookPopup/notebook_border.png"];
		m_NoteBookText.sprite = loadedSprite ["Level_Spa/NotebookPopup/notebook_text.png"];
		GamePageManager.gamePageInstance.ResetSoundRandCount ("default");
	}

	/// <summary>
	/// Raises the show event.
	/// </summary>
	protected override void OnShow ()
	{
		base.OnShow ();
		// The popup opens on the sticker bar.
		ShowSecondBar (m_StickerIcons);
	}

	/// <summary>
	/// Shows the second bar.
	/// </summary>
	/// <param name="bar">Bar.</param>
	public void ShowSecondBar (RectTransform bar)
	{
		// The previous bar is moved out first, so secondContent holds at most one bar.
		ClearSecondBarContent ();
		bar.gameObject.SetActive (true);
		bar.SetParent (secondContent);
		bar.localScale = Vector3.one;
		// Starts 30% of its width to the right, then slides to 0. Example: width 400 starts at x =
		// 120 and eases in over 1 s after 0.1 s.
		bar.anchoredPosition = new Vector2 (bar.sizeDelta.x * 0.3f, 0);
		secondContent.sizeDelta = new Vector2 (bar.sizeDelta.x, secondContent.sizeDelta.y);
		secondContent.anchoredPosition = Vector2.zero;
		bar.DOKill ();
		bar.DOAnchorPosX (0, 1).SetDelay (0.1f).SetEase (Ease.OutBack);
		// Colliders under the notebook are enabled only while the sticker bar is shown.
		if (bar != m_StickerIcons) {
			var colliders = m_NoteBook.GetComponentsInChildren <Collider2D> (true);
			foreach (var collider in colliders) {
				collider.enabled = false;
			}
			if (handTip) {
				handTip.gameObject.SetActive (true);
				// Four 0.85 s loops, then the hand is destroyed; later calls skip it through the
				// null check.
				handTip.DOAnchorPos (handTip.anchoredPosition + new Vector2 (50, 50), .85f).SetLoops (4).OnComplete (() => {
					Destroy (handTip.gameObject);
				});
			}
		} else {
			var colliders = m_NoteBook.GetComponentsInChildren <Collider2D> (true);
			foreach (var collider in colliders) {
				collider.enabled = true;
			}
			if (handTip) {
				Destroy (handTip.gameObject);
			}
		}
	}

	/// <summary>
	/// Clears the second bar content.
	/// </summary>
	void ClearSecondBarContent ()
	{
		if (secondContent.childCount > 0) {
			var child = secondContent.GetChild (0) as RectTransform;
			child.SetParent (transform);
			// The bar is parked far off-screen and hidden under the popup so it can be shown again
			// later.
			child.anchoredPosition = new Vector2 (2000, 2000);
			child.gameObject.SetActive (false);
		}
	}

	void Update ()
	{
	}

	/// <summary>
	/// Adds the sticker.
	/// </summary>
	/// <param name="go">Go.</param>
	public void AddSticker (GameObject go)
	{
		// At most 20 stickers; past that, only an error sound plays.
		if (m_StickersContainer.childCount < 20) {
			GamePageManager.gamePageInstance.SetSounds (new string[] {
				"Common/great",
				"Common/nice",
				"Common/good_job",
				"Common/perfect",
				"Common/satisfying",
				"Common/stunning"
			});
			GamePageManager.gamePageInstance.PlayRandomSound ("default");

			var icon = go.transform.Find ("Icon").GetComponent <Image> ();
			var sticker = new GameObject (icon.sprite.name);
			sticker.transform.parent = m_StickersContainer;
			// Each new sticker gets a z 0.01 lower than the last: -0.1, -0.11, -0.12… The offset
			// is never reset.
			sticker.transform.localPosition = new Vector3 (0, 0.6f, m_DiamodZOffset);
			sticker.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 14));
			m_DiamodZOffset -= 0.01f;
			sticker.transform.localScale = Vector3.one;
			var spriteR = sticker.AddComponent<SpriteRenderer> ();
			spriteR.material = diamodSpriteMat;
			spriteR.sprite = icon.sprite;
			spriteR.sortingLayerName = "UI";
			spriteR.sortingOrder = 5;
			var collider = sticker.AddComponent<BoxCollider2D> ();
			collider.isTrigger = true;
			var drager = sticker.AddComponent<SpriteDrag> ();
			drager.dragCheckUGUI = false;
			drager.dragOffsetZ = -1;
			drager.isDragOriginPoint = true;
			drager.dragOffset = new Vector2 (-0.25f, 0.25f);
			drager.OnEndDragAction += (obj) => {
				obj.transform.localScale = Vector3.one * 0.5f;
				// A sticker dropped where no UI-layer collider lies under its position shrinks to
				// zero and is removed.
				var colliders = Physics2D.OverlapPointAll (obj.transform.position, 1 << LayerMask.NameToLayer ("UI"));
				if (colliders == null || colliders.Length == 0) {
					var stickerTransform = obj.transform;
					Destroy (obj);
					stickerTransform.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack).OnComplete (() => {
						Destroy (stickerTransform.gameObject);
					});
				}
			};
			drager.OnDragAction += (obj) => {
				var colliders = Physics2D.OverlapPointAll (obj.transform.position, 1 << LayerMask.NameToLayer ("UI"));
				if (colliders == null || colliders.Length == 0) {
					// Outside any UI-layer collider, x and y scale wobble by up to ±0.1 per frame.
					// Over one, scale snaps back to 1.
					float sin = Mathf.Sin (Time.frameCount) * 0.1f;
					drager.transform.localScale += new Vector3 (sin, sin, 0);
				} else {
					obj.transform.localScale = Vector3.one;
				}
			};
		} else {
			AudioManager.Instance.PlaySoundEffect ("UI/Error", 1, 0.2f);
		}
	}

	/// <summary>
	/// Changes the photo.
	/// </summary>
	/// <param name="index">Index.</param>
	public void ChangePhoto (int index)
	{
		GamePageManager.gamePageInstance.SetSounds (new string[] {
			"Common/great",
			"Common/nice",
			"Common/good_job",
			"Common/perfect",
			"Common/satisfying",
			"Common/stunning"
		});
		GamePageManager.gamePageInstance.PlayRandomSound ("default");

		// The index forms the file name; index 2 loads Photo2.png.
		var imgName = "Level_Spa/NotebookPopup/Photo" + index + ".png";
		StartCoroutine (LoadSpriteAndReplace (imgName, m_Photo, null));
		m_Photo.SetNativeSize ();
	}

	/// <summary>
	/// Changes the photo paper.
	/// </summary>
	/// <param name="index">Index.</param>
	public void ChangePhotoPaper (int index)
	{
		GamePageManager.gamePageInstance.SetSounds (new string[] {
			"Common/great",
			"Common/nice",
			"Common/good_job",
			"Common/perfect",
			"Common/satisfying",
			"Common/stunning"
		});
		GamePageManager.gamePageInstance.PlayRandomSound ("default");

		var imgName = "Level_Spa/NotebookPopup/style" + index + ".png";
		StartCoroutine (LoadSpriteAndReplace (imgName, m_PhotoPaper, null));
		m_PhotoPaper.SetNativeSize ();
	}

	/// <summary>
	/// Changes the border.
	/// </summary>
	/// <param name="index">Index.</param>
	public void ChangeBorder (int index)
	{
		GamePageManager.gamePageInstance.SetSounds (new string[] {
			"Common/great",
			"Common/nice",
			"Common/good_job",
			"Common/perfect",
			"Common/satisfying",
			"Common/stunning"
		});
		GamePageManager.gamePageInstance.PlayRandomSound ("default");

		var imgName = "Level_Spa/NotebookPopup/frame" + index + ".png";
		StartCoroutine (LoadSpriteAndReplace (imgName, m_PhotoBorder, null));
		m_PhotoBorder.SetNativeSize ();
	}

	/// <summary>
	/// Raises the close event.
	/// </summary>
	protected override void OnClose ()
	{
		base.OnClose ();
		// Closing always reports tool 4 complete, whatever was changed.
		SpaPageManager.Instance.viewController.OnTool4Complete ();
	}

}
