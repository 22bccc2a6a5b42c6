/*
 * Runs a party decoration scene. Init swaps loaded sprites onto the background and a loaded
 * texture onto a material, and OnDisable puts the material's old texture back. Each drag tool has
 * its own set of handlers. Starting a drag zooms the container toward a spot. Dropping on the
 * target collider sets a hover flag so that ending the drag does not zoom back out. The drop then
 * tweens the dragged image onto the collider, reveals a scene object and sends the tool home,
 * where a one-shot OnTweenOverAction handler restores the image and opens the next popup. Sweeping
 * three leaves with the broom switches the first scene to the second, and the dialogue in ShowAnim
 * or the skip button both finish with the manager's level-complete coroutine.
 */
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;



/// <summary>
/// 装扮
/// </summary>
public class PartyDecoaViewController : BaseView
{
	/// <summary>
	/// Target of ZoomIn and ZoomOut, and the parent of the star path, which therefore zooms with
	/// the scene.
	/// </summary>
	public Transform m_Container;
	public Transform btnSkip;
	[Space]
	public SpriteRenderer m_BgSky;
	[Space]
	public SpriteRenderer m_BgTree;

	private int m_RubbishCount;

	public Transform m_Scene1;
	public Transform m_Scene2;
	public Transform m_Decorate1;
	public Transform m_Decorate2;
	public Transform m_Decorate3;
	public Transform m_Blanket;
	public Transform m_Recorder;
	public Transform m_DecorateLight;
	public Transform m_Basket;
	public Transform m_Telescope;
	public Transform m_Star;
	public SpriteRenderer bgColorSprite;
	public SpriteRenderer bgPaintSprite;
	public SkeletonAnimation anim;
	public TalkUIController talkController;
	[Space]
	public SpriteRenderer m_DeskMesh;

	[Space]
	public Material m_SitAnimMat;
	/// <summary>
	/// Holds the material's texture from before Init, so OnDisable can put it back.
	/// </summary>
	private Texture m_CachedSitAnimTex;


	/// <summary>
	/// Must run before OnDisable can restore anything, because it fills m_CachedSitAnimTex. The
	/// dictionary lookups throw if those keys were not loaded first.
	/// </summary>
	public void Init()
	{
		m_BgSky.sprite = BasePageManager.loadedSprite["Level_Party/bg_sky.png"];
		m_BgTree.sprite = BasePageManager.loadedSprite["Level_Party/bg_tree.png"];

		m_CachedSitAnimTex = m_SitAnimMat.mainTexture;
		m_SitAnimMat.mainTexture = BasePageManager.loadedTexture2D["Level_Party/SitAnim.png"];
	}

	#region Tool拖动到屏幕里面的回调
	public static bool s_BasketIsSet = false;
	/// <summary>
	/// Set only by OnTool1HoverBlanket. It stops OnTool1EndDrag from zooming out after a drop that
	/// landed on the blanket.
	/// </summary>
	private bool m_HoverOnBlanket;
	/// <summary>
	/// Clears the hover flag on every new drag, so a drop from an earlier drag cannot suppress this
	/// drag's zoom-out.
	/// </summary>
	public void OnTool1StartDrag(CollisionTriggerTool tool)
	{
		m_HoverOnBlanket = false;
		ZoomIn(1.3f, new Vector3(0.41f, 1.68f, 0f), 0.6f);
	}

	/// <summary>
	/// A drag released away from the blanket just zooms back to scale 1 at the origin.
	/// </summary>
	public void OnTool1EndDrag(UGUIDrag tool)
	{
		if (!m_HoverOnBlanket)
		{
			ZoomOut();
		}
	}

	/// <summary>
	/// Turns the tool off while the image flies onto the blanket collider, so another hover cannot
	/// start a second sequence.
	/// </summary>
	public void OnTool1HoverBlanket(CollisionTriggerTool tool)
	{
		m_HoverOnBlanket = true;
		tool.enabled = false;
		tool.SetDragEnable(false);
		tool.HideDraggingTip();
		var drag = tool.drager.dragTarget;
		Sequence seq = DOTween.Sequence();
		// The fade and scale run alongside the sequence rather than inside it, so they finish
		// together with the 0.4 s move.
		drag.GetComponent<UnityEngine.UI.Image>().DOFade(0, .4f);
		drag.DOScale(new Vector3(1, 1, 1), 0.4f);
		seq.Append(drag.DOMove(tool.currentCollider.transform.position, 0.4f));
		seq.AppendCallback(() => { AudioManager.Instance.PlaySoundEffect("Common/drink_pick"); });
		seq.Play();
		BlockLayer.Show("BlockLayer2");
		// After the move, shows the blanket icon bar, applies blanket 1 as the default, and sends
		// the drag image home. The return handler is attached only at this point.
		seq.OnComplete(() =>
		{
			PartyDecoaManager.Instance.uiController.ShowSecondBarWithBlanketIcons();
			ChangeBlanket(1);
			tool.drager.BackPosition(-1);
			// OnBlacketToolBack removes itself when it runs, so each drop attaches it once and it
			// fires for a single return.
			tool.drager.OnTweenOverAction += OnBlacketToolBack;
			tool.SetDragEnable(true);
			tool.enabled = true;
		});
	}
	/// <summary>
	/// Brings back the image faded out during the drop and removes the block layer shown at the
	/// drop.
	/// </summary>
	private void OnBlacketToolBack(UGUIDrag drager)
	{
		var drag = drager.dragTarget;
		drag.GetComponent<UnityEngine.UI.Image>().DOFade(1, .1f);
		drager.OnTweenOverAction -= OnBlacketToolBack;
		BlockLayer.Remove();
	}



	private bool m_HoverOnLight;
	public void OnTool2StartDrag(CollisionTriggerTool tool)
	{
		m_HoverOnLight = false;
		ZoomIn(1.3f, new Vector3(-1.11f, -1.65f, 0f), 0.6f);
	}

	public void OnTool2EndDrag(UGUIDrag tool)
	{
		if (!m_HoverOnLight)
		{
			ZoomOut();
		}
	}

	public void OnTool2Hover(CollisionTriggerTool tool)
	{
		m_HoverOnLight = true;
		tool.HideDraggingTip();

		tool.enabled = false;
		tool.SetDragEnable(false);
		StartCoroutine(PlayLightFlashAnim(tool));
	}

	/// <summary>
	/// Moves the image onto the light collider in 0.4 s, hides it, and plays the light blink for
	/// 1.4 s. The tool stays disabled until this coroutine ends.
	/// </summary>
	public IEnumerator PlayLightFlashAnim(CollisionTriggerTool tool)
	{
		var col = tool.currentCollider.transform;
		var drager = tool.drager;
		drager.dragTarget.DOMove(col.position, .4f);
		yield return new WaitForSeconds(.4f);
		// Uses a zero alpha instead of deactivating, so OnTool2Back can fade the same image back
		// to full alpha.
		drager.dragTarget.transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
		m_DecorateLight.gameObject.SetActive(true);
		m_DecorateLight.GetComponent<Animator>().Play("lightblink");
		yield return new WaitForSeconds(1.4f);
		// Removing the handler before adding it keeps exactly one copy attached, even if this
		// coroutine runs again.
		drager.OnTweenOverAction -= OnTool2Back;
		drager.OnTweenOverAction += OnTool2Back;
		drager.BackPosition(-1);

		tool.SetDragEnable(true);
		tool.enabled = true;
	}

	/// <summary>
	/// Runs once per return. It restores the image, removes the block layer and opens the light
	/// popup from the tool's transform.
	/// </summary>
	void OnTool2Back(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnTool2Back;
		drager.dragTarget.transform.GetComponent<UnityEngine.UI.Image>().DOFade(1, .1f);
		BlockLayer.Remove();

		PartyDecoaManager.Instance.uiController.ShowDecoaLightPopup(drager.transform);
	}

	/// <summary>
	/// Same drop pattern as the blanket tool, but with no zoom. On completion it shows the basket
	/// and wires OnTool3Back before sending the tool home.
	/// </summary>
	public void OnTool3Hover(CollisionTriggerTool tool)
	{
		tool.HideDraggingTip();
		tool.enabled = false;
		tool.SetDragEnable(false);
		Sequence seq = DOTween.Sequence();
		seq.Append(tool.drager.dragTarget.DOMove(tool.currentCollider.transform.position, 0.4f));
		seq.Play();
		BlockLayer.Show("BlockLayer2");
		seq.OnComplete(() =>
		{
			tool.drager.dragTarget.transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
			m_Basket.gameObject.SetActive(true);
			tool.drager.OnTweenOverAction -= OnTool3Back;
			tool.drager.OnTweenOverAction += OnTool3Back;
			tool.drager.BackPosition(-1);
			tool.SetDragEnable(true);
			tool.enabled = true;
		});
	}

	void OnTool3Back(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnTool3Back;
		drager.dragTarget.transform.GetComponent<UnityEngine.UI.Image>().DOFade(1, .1f);
		BlockLayer.Remove();

		PartyDecoaManager.Instance.uiController.ShowBasketPopup(drager.transform);
	}

	private bool m_HoverOnRecorder;

	public void OnTool4StartDrag(CollisionTriggerTool tool)
	{
		m_HoverOnRecorder = false;
		ZoomIn(1.3f, new Vector3(-1f, 1.68f, 0f), 0.6f);
	}

	public void OnTool4EndDrag(UGUIDrag tool)
	{
		if (!m_HoverOnRecorder)
		{
			ZoomOut();
		}
	}
	/// <summary>
	/// Plays the recorder reward. It shows the recorder, starts the nearby particles, replaces all
	/// music with the party track and zooms out inside the completion callback.
	/// </summary>
	public void OnTool4Hover(CollisionTriggerTool tool)
	{
		m_HoverOnRecorder = true;
		tool.SetDragEnable(false);
		tool.enabled = false;
		Sequence seq = DOTween.Sequence();
		// Jump power 1 and one jump over 0.4 s gives a single hop onto the collider instead of a
		// straight slide.
		seq.Append(tool.drager.dragTarget.DOJump(tool.currentCollider.transform.position, 1, 1, 0.4f));
		seq.Play();
		BlockLayer.Show("BlockLayer2");
		AudioManager.Instance.PlaySoundEffect("Common/great");

		seq.OnComplete(() =>
		{
			tool.drager.OnTweenOverAction -= OnTool4Callback;
			tool.drager.OnTweenOverAction += OnTool4Callback;


			tool.drager.dragTarget.transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
			tool.drager.BackPosition(-1);
			tool.SetDragEnable(true);
			tool.enabled = true;

			m_Recorder.gameObject.SetActive(true);
			// Takes the first ParticleSystem found under the recorder's parent.
			m_Recorder.parent.GetComponentInChildren<ParticleSystem>().Play();
			AudioManager.Instance.StopAllMusic();
			AudioManager.Instance.PlayMusic("Level_Party/Play Time");
			ZoomOut();
		});
	}

	/// <summary>
	/// On return, fades the image back in. If STEP_4 is still false it plays the full-screen
	/// effect, sets the flag and calls CheckLevelComplete. ShowFloorPaint checks the same flag, so
	/// only the first of the two paths triggers completion.
	/// </summary>
	void OnTool4Callback(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnTool4Callback;
		drager.dragTarget.transform.GetComponent<UnityEngine.UI.Image>().DOFade(1, .1f);
		if (!PartyDecoaManager.Instance.STEP_4)
		{
			PartyDecoaManager.Instance.quanpingParticle.Play();
			PartyDecoaManager.Instance.STEP_4 = true;
			PartyDecoaManager.Instance.CheckLevelComplete(true);
			AudioManager.Instance.PlaySoundEffect("UI/magic");
		}
		BlockLayer.Remove();
	}

	/// <summary>
	/// Swaps the slot icon for the telescope image on the drag target for the length of the drag.
	/// OnTool5TweenOver swaps them back when the return tween ends.
	/// </summary>
	public void OnTool5StartDrag(CollisionTriggerTool tool)
	{
		tool.transform.Find("Icon").gameObject.SetActive(false);
		tool.drager.dragTarget.Find("Telescope").gameObject.SetActive(true);
		tool.drager.OnTweenOverAction -= OnTool5TweenOver;
		tool.drager.OnTweenOverAction += OnTool5TweenOver;
		m_HoverTelescope = false;
		ZoomIn(1.3f, new Vector3(0f, 0f, 0f), 0.6f);
	}

	public void OnTool5EndDrag(UGUIDrag tool)
	{
		if (!m_HoverTelescope)
		{
			ZoomOut();
		}
	}

	/// <summary>
	/// Finds children by path, so it depends on the "Icon" and "DragTarget/Telescope" names in the
	/// tool's hierarchy.
	/// </summary>
	public void OnTool5TweenOver(UGUIDrag tool)
	{
		tool.transform.Find("Icon").gameObject.SetActive(true);
		tool.transform.Find("DragTarget/Telescope").gameObject.SetActive(false);
	}

	private bool m_HoverTelescope;
	public void OnTool5Hover(CollisionTriggerTool tool)
	{
		m_HoverTelescope = true;
		tool.SetDragEnable(false);
		tool.enabled = false;
		Sequence seq = DOTween.Sequence();
		var trans = tool.currentCollider.transform;
		// Grows the image to 2.6 while it moves, so it matches the placed telescope's size when it
		// arrives.
		tool.drager.dragTarget.DOScale(2.6f, .4f);
		seq.Append(tool.drager.dragTarget.DOMove(trans.position, 0.4f));
		seq.Play();
		BlockLayer.Show("BlockLayer2");
		seq.OnComplete(() =>
		{
			tool.drager.OnTweenOverAction -= OnTool5Callback;
			tool.drager.OnTweenOverAction += OnTool5Callback;

			// The drag target is deactivated here rather than faded. OnTool5Callback reactivates
			// it and then opens the star game.
			tool.drager.dragTarget.gameObject.SetActive(false);

			tool.drager.BackPosition(-1);
			tool.SetDragEnable(true);
			tool.enabled = true;
			m_Telescope.gameObject.SetActive(true);
			ZoomOut();
		});
	}

	/// <summary>
	/// Opens the star game only after the tool is back, then removes the block layer shown at the
	/// drop.
	/// </summary>
	void OnTool5Callback(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnTool5Callback;
		drager.dragTarget.gameObject.SetActive(true);
		LoadStarPath(drager.transform);
		BlockLayer.Remove();
	}
	#endregion

	#region 各种装饰
	/// <summary>
	/// Shows the block layer before the coroutine starts. PlayChangeBlanketAnim removes it without
	/// waiting for the new sprite to load.
	/// </summary>
	public void ChangeBlanket(int index)
	{
		BlockLayer.Show("BlockLayer2");
		StartCoroutine(PlayChangeBlanketAnim(index));
	}

	public IEnumerator PlayChangeBlanketAnim(int index)
	{
		AudioManager.Instance.PlaySoundEffect("Common/stars");
		SpriteRenderer blanket = m_Blanket.Find("Image").GetComponent<SpriteRenderer>();
		// On the first change the renderer has no sprite, so the fade-out and the 0.1 s wait are
		// skipped.
		if (blanket.sprite != null)
		{
			blanket.DOFade(0, .3f);
			yield return new WaitForSeconds(.1f);
		}

		// For example, index 1 gives "Level_Party/Blanket/1.png". When the load completes, the
		// callback fades the new sprite in over 0.3 s.
		string url = "Level_Party/Blanket/" + index + ".png";
		StartCoroutine(LoadSpriteAndReplace(url, blanket, obj =>
		{
			blanket.DOFade(1, .3f);
		}));

		GamePageManager.gamePageInstance.SetSounds("Common/cool", "Level_Party/welldone", "Common/nice");
		GamePageManager.gamePageInstance.PlayRandomSound();
		BlockLayer.Remove();
	}

	/// <summary>
	/// Places the decoration, starts loading its sprite and plays its child particles at once,
	/// without waiting for the load.
	/// </summary>
	public void SetDecorateInfo(SpriteRenderer decorate, string imagePath, Vector3 pos, int sortingOrder)
	{
		decorate.transform.localPosition = pos;
		decorate.sortingOrder = 0;
		StartCoroutine(LoadSpriteAndReplace(imagePath, decorate, obj =>
		{

		}));
		// Throws if the decoration has no ParticleSystem under it.
		decorate.GetComponentInChildren<ParticleSystem>().Play();
	}

	public void ChangeFlower(GameObject go)
	{
		// Reads the number after the last underscore, so "Flower_8" gives 8. A name without a
		// numeric suffix makes int.Parse throw.
		int flowerIndex = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));
		AudioManager.Instance.PlaySoundEffect("Common/stars");
		GamePageManager.gamePageInstance.SetSounds("Common/satisfying2", "Common/nice", "Common/perfect", "Common/stunning", "Common/great");
		GamePageManager.gamePageInstance.PlayRandomSound();
		SpriteRenderer arm = m_Decorate1.GetChild(0).GetComponent<SpriteRenderer>();
		SpriteRenderer hair = m_Decorate2.GetChild(0).GetComponent<SpriteRenderer>();
		SpriteRenderer face = m_Decorate3.GetChild(0).GetComponent<SpriteRenderer>();

		// Destroys the old sprite and its texture before replacing them, which frees each loaded
		// texture when the flower changes.
		if (arm.sprite && arm.sprite.texture)
		{
			DestroyImmediate(arm.sprite.texture, false);
			DestroyImmediate(arm.sprite, false);
		}
		if (hair.sprite && hair.sprite.texture)
		{
			DestroyImmediate(hair.sprite.texture, false);
			DestroyImmediate(hair.sprite, false);
		}
		if (face.sprite && face.sprite.texture)
		{
			DestroyImmediate(face.sprite.texture, false);
			DestroyImmediate(face.sprite, false);
		}
		string path = "Level_Party/flowers/Style_5_" + flowerIndex + ".png";
		// Index 8 fills all three renderers; every other index in 1 to 9 places only the first
		// one. Any other number, such as 10, clears the old sprites and loads nothing.
		switch (flowerIndex)
		{
			case 1:
				SetDecorateInfo(arm, path, new Vector3(0.43f, 3.75f, 0f), 0);
				break;
			case 3:
				SetDecorateInfo(arm, path, new Vector3(0.68f, 3.17f, 0f), 0);
				break;
			case 9:
				SetDecorateInfo(arm, path, new Vector3(0.55f, 3.02f, 0f), 0);
				break;
			case 2:
			case 4:
			case 5:
			case 6:
			case 7:
				SetDecorateInfo(arm, path, new Vector3(0f, 4.37f, 0f), 0);
				break;
			case 8:
				SetDecorateInfo(arm, path, new Vector3(-1.24f, 3.72f, 0f), 0);
				SetDecorateInfo(hair, path, new Vector3(0.55f, 3.72f, 0f), 0);
				SetDecorateInfo(face, path, new Vector3(2.43f, 3.72f, 0f), 0);
				break;
		}
	}

	/// <summary>
	/// Builds a centred sprite from tex, tints the background and loads a desk mesh. An index of -1
	/// hides the mesh.
	/// </summary>
	public void ShowFloorPaint(Color bgColor, Texture2D tex, int deskMeshIndex)
	{
		AudioManager.Instance.PlaySoundEffect("lv5/trendystyle");
		if (bgPaintSprite)
		{
			if (bgPaintSprite.sprite)
			{
				DestroyImmediate(bgPaintSprite.sprite.texture);
				DestroyImmediate(bgPaintSprite.sprite);
			}
			bgPaintSprite.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);

			// For example, at 640x1136 curRatio is 1.775, which is at least 1.4791666, so the
			// height branch stays: scaleY = 1/0.94 ≈ 1.064 and scaleX = 1/1.4 ≈ 0.714. The first
			// value is applied to x.
			var scaleY = (1136f / Screen.height / 0.94f);
			var scaleX = (1136f / Screen.height / 1.4f);
			var screenRatio = 1.4791666f;
			var curRatio = (float)Screen.height / Screen.width;
			if (curRatio < screenRatio)
			{
				scaleY = (768f / Screen.width / 0.94f);
				scaleX = (768f / Screen.width / 1.4f);
			}
			bgPaintSprite.transform.localScale = new Vector3(scaleY, scaleX, 1f);
		}
		if (bgColorSprite)
		{
			bgColorSprite.color = bgColor;
			bgColorSprite.GetComponentInChildren<ParticleSystem>().Play();
		}

		// The mesh object is activated only when its sprite has loaded, which avoids showing it in
		// the meantime.
		if (deskMeshIndex != -1)
		{
			StartCoroutine(LoadSpriteAndReplace("Level_Party/DeskPaint/Mesh/" + deskMeshIndex + ".png", m_DeskMesh, obj =>
			{
				m_DeskMesh.gameObject.SetActive(true);
			}));
		}
		else
		{
			m_DeskMesh.gameObject.SetActive(false);
		}


		if (!PartyDecoaManager.Instance.STEP_4)
		{
			PartyDecoaManager.Instance.quanpingParticle.Play();
			PartyDecoaManager.Instance.STEP_4 = true;
			PartyDecoaManager.Instance.CheckLevelComplete(true);
			AudioManager.Instance.PlaySoundEffect("UI/magic");
		}
	}
	#endregion

	/// <summary>
	/// Plays a fixed timeline. The skip button scales in after 2.5 s, then the dialogue lines
	/// alternate sides. The next button is set up only after the last wait.
	/// </summary>
	public IEnumerator ShowAnim()
	{
		AudioManager.Instance.PlayBgMusic(storyBgMusic, true);
		talkController.gameObject.SetActive(true);

		// Waits one frame before setting the Spine animation name.
		yield return new WaitForEndOfFrame();
		anim.AnimationName = "animation";
		yield return new WaitForSeconds(2.5f);
		btnSkip.DOScale(1, .7f).SetEase(Ease.OutBack);
		talkController.ShowRight("dialog/dialogue4_1.png", "Level_Party/dialogue7");
		yield return new WaitForSeconds(4.5f);
		talkController.Hide();
		yield return new WaitForSeconds(1.5f);
		talkController.ShowRight("dialog/dialogue4_2.png", "Level_Party/dialogue8");
		yield return new WaitForSeconds(1.8f);
		talkController.ShowLeft("dialog/dialogue4_3.png", "Level_Party/dialogue9");
		yield return new WaitForSeconds(2.9f);
		talkController.ShowRight("dialog/dialogue4_4.png", "Level_Party/dialogue10");
		yield return new WaitForSeconds(3.5f);
		talkController.ShowLeft("dialog/dialogue4_5.png", "Level_Party/dialogue11");
		yield return new WaitForSeconds(4f);
		talkController.Hide();
		talkController.ShowLeft("dialog/dialogue4_6.png", "Level_Party/dialogue12", false, 1);
		yield return new WaitForSeconds(2f);
		talkController.ShowRight("dialog/dialogue4_7.png", "Level_Party/dialogue13");
		yield return new WaitForSeconds(4.8f);
		talkController.ShowLeft("dialog/dialogue4_8.png", "Level_Party/dialogue14");
		yield return new WaitForSeconds(2.2f);
		talkController.ShowRight("dialog/dialogue4_9.png", "Level_Party/dialogue15");
		yield return new WaitForSeconds(2f);

		// Pressing Next removes the skip button if it still exists, hides the dialogue and starts
		// the level-complete coroutine on the manager.
		talkController.ShowNextBtn();
		talkController.onNext = delegate ()
		{
			if (btnSkip)
			{
				Destroy(btnSkip.gameObject);
			}
			talkController.Hide();
			PartyDecoaManager.Instance.StartCoroutine(PartyDecoaManager.Instance.ShowLevelComplete());
		};
	}

	/// <summary>
	/// Skips the story straight to level complete. The coroutine is started on the manager, so
	/// StopAllCoroutines here does not cancel it.
	/// </summary>
	public void OnClickSkip()
	{
		AudioManager.Instance.PlaySoundEffect("UI/button_common");
		// Kills the scale-in tween and turns off raycasts, so the button cannot be pressed again
		// while it shrinks over 0.75 s.
		btnSkip.DOKill();
		btnSkip.GetComponent<UnityEngine.UI.Graphic>().raycastTarget = false;
		btnSkip.DOScale(0, .75f).SetEase(Ease.InBack).OnComplete(delegate ()
		{
			Destroy(btnSkip.gameObject);
		});
		// Stops ShowAnim, and also any cleaning or blanket coroutine running on this component.
		StopAllCoroutines();
		PartyDecoaManager.Instance.storyController.StopLevelEndAnim();
		DialogManager.GetInstance().SetActive(false);
		DialogManager.GetInstance().HideAll();
		PartyDecoaManager.Instance.StartCoroutine(PartyDecoaManager.Instance.ShowLevelComplete());
	}

	public AudioClip storyBgMusic;

	/// <summary>
	/// Puts back the material's texture from before Init, since the material object itself was
	/// changed rather than a copy. It does nothing if Init never ran.
	/// </summary>
	void OnDisable()
	{
		if (m_CachedSitAnimTex && m_SitAnimMat)
		{
			m_SitAnimMat.mainTexture = m_CachedSitAnimTex;
		}
	}

	#region 扫把相关
	private int m_CleanLeafCount;

	/// <summary>
	/// Drops hovers while a sweep animation is running. The flag is cleared at the end of
	/// PlayCleanAnim.
	/// </summary>
	private bool m_IsInClean;
	public void OnBesomHover(SpriteCollisionTriggerTool tool)
	{
		if (m_IsInClean)
		{
			return;
		}
		m_IsInClean = true;
		StartCoroutine(PlayCleanAnim(tool));
	}

	/// <summary>
	/// One sweep takes about 1.2 s. The broom tilts and emits particles, the leaf slides away over
	/// 2 s, and the broom turns back upright.
	/// </summary>
	public IEnumerator PlayCleanAnim(SpriteCollisionTriggerTool tool)
	{
		if (tool.hoverCollider2D == null)
		{
			yield return null;
		}
		var collider = tool.hoverCollider2D;
		// Turns off the leaf's collider so the same leaf cannot be swept or counted again.
		collider.enabled = false;
		tool.transform.DOLocalRotate(new Vector3(0, 0, 17), .3f);
		tool.transform.GetComponentInChildren<ParticleSystem>().Play();
		AudioManager.Instance.PlaySoundEffect("Common/blusher_use");
		yield return new WaitForSeconds(.2f);
		collider.transform.DOLocalMoveX(collider.transform.position.x + 15, 2f);
		collider.transform.DOLocalRotate(new Vector3(0, 0, 5), .2f);
		tool.transform.GetComponentInChildren<ParticleSystem>().Stop();
		yield return new WaitForSeconds(.2f);
		tool.transform.DOLocalRotate(new Vector3(0, 0, 0), .2f);
		yield return new WaitForSeconds(.8f);
		m_CleanLeafCount++;
		// The third sweep swaps scene 1 for scene 2 behind a white flash, shows the UI and shifts
		// the character slightly to the right.
		if (m_CleanLeafCount >= 3)
		{
			AudioManager.Instance.PlaySoundEffect("Level_Party/alldonegirl");
			PartyDecoaManager.Instance.uiController.StartCoroutine(PartyDecoaManager.Instance.uiController.ShowUI());
			m_Scene1.gameObject.SetActive(false);
			StartCoroutine(PartyDecoaManager.Instance.uiController.FlashWhiteScreen(0f, 0.8f));
			m_Scene2.gameObject.SetActive(true);
			anim.transform.parent.DOLocalMoveX(0.08f, .2f);
		}
		m_IsInClean = false;
	}
	#endregion

	public static bool s_LightIsSet = false;

	/// <summary>
	/// Tweens the container's scale and local position together over the same duration with
	/// OutQuart easing.
	/// </summary>
	public void ZoomIn(float scale, Vector3 endPos, float duration)
	{
		m_Container.DOScale(scale, duration).SetEase(Ease.OutQuart);
		m_Container.DOLocalMove(endPos, duration).SetEase(Ease.OutQuart);
	}

	/// <summary>
	/// Returns the container to scale 1 at the origin in 0.4 s.
	/// </summary>
	public void ZoomOut()
	{
		m_Container.DOScale(1, .4f).SetEase(Ease.OutQuart);
		m_Container.DOLocalMove(Vector3.zero, .4f).SetEase(Ease.OutQuart);
	}

	/// <summary>
	/// Opens the star popup, then builds the star path under the container at unit scale and the
	/// origin. Touches hide the popup's tips, and finishing the path calls the popup's finish
	/// handler.
	/// </summary>
	public void LoadStarPath(Transform btn)
	{
		StarGamePopup popup = PartyDecoaManager.Instance.uiController.ShowStarGamePopup(btn);
		// Throws if no "StarPath" prefab is found under Resources.
		m_PathPoint = GameObject.Instantiate(Resources.Load<Transform>("StarPath"));
		m_PathPoint.SetParent(m_Container);
		m_PathPoint.transform.localScale = Vector3.one;
		m_PathPoint.transform.localPosition = Vector3.zero;

		var pointManager = m_PathPoint.GetComponent<PathPointManager>();
		pointManager.OnTouched -= popup.HideTips;
		pointManager.OnFinish -= popup.OnGameFinish;
		pointManager.OnTouched += popup.HideTips;
		pointManager.OnFinish += popup.OnGameFinish;
	}

	private Transform m_PathPoint;

	/// <summary>
	/// Throws unless LoadStarPath has already created m_PathPoint.
	/// </summary>
	public void DestoryPathPoint()
	{
		GameObject.Destroy(m_PathPoint.gameObject);
	}

	/// <summary>
	/// Reveals the star and plays its child particles.
	/// </summary>
	public void ShowStar()
	{
		m_Star.gameObject.SetActive(true);
		m_Star.gameObject.GetComponentInChildren<ParticleSystem>().Play();
	}
}
