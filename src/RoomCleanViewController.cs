/*
 * Runs a room-cleaning level: drag tools call the hover handlers here, which fade, spray or tween
 * scene objects away, count what has been cleared and set the step flags on the RoomCleanManager
 * singleton before asking it to check for completion. Most handlers lock the tool, play a DOTween
 * sequence while BlockLayer blocks input, then send the tool back and re-enable it when the tween
 * ends. Some follow-up work is hooked to the drag's OnTweenOverAction, so it runs only after the
 * tool has returned. The class also swaps decoration sprites loaded by path, tints the drink,
 * zooms the scene container, and plays a timed story dialogue that the skip button can cut short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class RoomCleanViewController : BaseView
{
	/// <summary>
	/// Scaled in during ShowAnim and destroyed either by OnClickSkip or by the dialogue's next
	/// button.
	/// </summary>
	public Transform btnSkip;
	[Space]
	public SpriteRenderer bg;

	//Level_1
	public Transform m_RubbishOnGround1;
	public Transform m_RubbishOnGround2;

	public Transform m_RubbishOnDesk1;
	public Transform m_RubbishOnDesk2;
	public Transform m_RubbishOnDesk3;

	public Transform m_DirtyOnDesk1;
	public Transform m_DirtyOnDesk2;

	/// <summary>
	/// Two ground items set STEP_1 and three desk items set STEP_2; this class never resets either
	/// counter.
	/// </summary>
	int m_RubbishOnGroundCount = 0;
	int m_RubbishOnDeskCount = 0;

	//Level_2
	public Transform m_Container;
	public Transform m_ChairTT;
	public Transform m_Tableware;
	public Transform m_DrinkDecorate;

	public Animator lightLAnim;
	public Animator lightRAnim;

	public Transform m_RubbishPlate;

	public SpriteRenderer bgColorSprite;
	public SpriteRenderer bgPaintSprite;

	//Level_3
	public SkeletonAnimation anim;

	public TalkUIController talkController;

	public Transform m_CleanDeskTips;
	/// <summary>
	/// Set by OnTool2Hover; the desk completion callback dereferences it, so Tool2 must hover
	/// before the third desk item lands.
	/// </summary>
	private CollisionTriggerTool m_CurrentHoverTool;

	[Space]
	public Color32[] m_DrinkColors;
	/// <summary>
	/// m_SprayCount at 2 swaps tool 3 for tool 6; m_DirtyClearCount at 2 sends tool 6 home and
	/// leads to STEP_3.
	/// </summary>
	int m_SprayCount = 0;
	int m_DirtyClearCount = 0;
	public AudioClip storyBgMusic;

	public void Init()
	{
		// Sprites come by path from the BasePageManager.loadedSprite cache, so they must be loaded
		// before Init; each rubbish transform needs a child named Image.
		bg.sprite = BasePageManager.loadedSprite["Level_RoomClean/bg.jpg"];
		m_RubbishOnGround1.Find("Image").GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite["Level_RoomClean/RubbishOnGround1.png"];
		m_RubbishOnGround2.Find("Image").GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite["Level_RoomClean/RubbishOnGround2.png"];

		m_RubbishOnDesk1.Find("Image").GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite["Level_RoomClean/RubbishOnDesk1.png"];
		m_RubbishOnDesk2.Find("Image").GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite["Level_RoomClean/RubbishOnDesk2.png"];
		m_RubbishOnDesk3.Find("Image").GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite["Level_RoomClean/RubbishOnDesk3.png"];
	}

	public void OnTool1StartDrag(CollisionTriggerTool tool)
	{
		// Moves the icon from the toolbar slot onto the drag target; removing before adding keeps
		// exactly one subscription across repeated drags.
		tool.transform.Find("Icon").gameObject.SetActive(false);
		tool.drager.dragTarget.Find("Icon").gameObject.SetActive(true);

		tool.drager.OnTweenOverAction -= OnTool1EndDrag;
		tool.drager.OnTweenOverAction += OnTool1EndDrag;
	}

	public void OnTool1EndDrag(UGUIDrag tool)
	{
		// Finds the drag icon by the path DragTarget/Icon, so the drag target must be a child with
		// that name.
		tool.transform.Find("Icon").gameObject.SetActive(true);
		tool.transform.Find("DragTarget/Icon").gameObject.SetActive(false);
	}

	/// <summary>
	/// Called over and over while the tool hovers; each call lowers alpha by 0.02, so an item at
	/// full alpha 1.0 reaches zero after about 50 calls, and the clamp catches float rounding so
	/// zero is reached exactly.
	/// </summary>
	public void OnTool1HoverRubbish(CollisionTriggerTool tool)
	{
		tool.HideDraggingTip();
		Vector3 current = tool.currentCollider.transform.position;

		Color c = tool.currentCollider.transform.GetComponent<SpriteRenderer>().color;
		c.a = c.a - 0.02f;
		if (c.a <= 0.0f)
		{
			c.a = 0.0f;
		}
		tool.currentCollider.transform.GetComponent<SpriteRenderer>().color = c;

		// An exact comparison works here only because the clamp above sets alpha to exactly 0.
		if (c.a == 0)
		{
			c.a = 0.0f;
			// The renderer is captured before deactivation so its sprite and texture can be
			// destroyed at the end of this branch.
			var image = tool.currentCollider.GetComponent<SpriteRenderer> ();
			tool.currentCollider.transform.SetParent(tool.drager.dragTarget.transform);
			RoomCleanManager.Instance.quanpingsmallParticle.transform.position = current;
			RoomCleanManager.Instance.quanpingsmallParticle.Play();
			AudioManager.Instance.PlaySoundEffect("UI/shiny");

			tool.currentCollider.gameObject.SetActive(false);

			m_RubbishOnGroundCount++;

			// The STEP_1 guard makes the particle burst, level check and sound happen once even if
			// the counter goes past 2.
			if (m_RubbishOnGroundCount >= 2 && !RoomCleanManager.Instance.STEP_1)
			{
				RoomCleanManager.Instance.STEP_1 = true;
				RoomCleanManager.Instance.quanpingParticle.Play();
				RoomCleanManager.Instance.CheckLevelComplete(true);
				AudioManager.Instance.PlaySoundEffect("UI/magic");
			}
            // The texture is destroyed first, then the sprite that refers to it.
            GameObject.DestroyImmediate (image.sprite.texture);
            GameObject.DestroyImmediate (image.sprite);

        }
	}

	/// <summary>
	/// Locks the tool, then moves its drag target onto the item over 0.4 s while the container
	/// zooms to 1.2 toward (-0.54, -0.93) in the same time. The scale tween runs beside the
	/// sequence, not inside it.
	/// </summary>
	public void OnTool2Hover(CollisionTriggerTool tool)
	{
		tool.HideDraggingTip();
		tool.enabled = false;
		tool.SetDragEnable(false);
		Sequence seq = DOTween.Sequence();
		Transform item = tool.currentCollider.transform;
		seq.Append(tool.drager.dragTarget.DOMove(item.position, 0.4f));
		tool.drager.dragTarget.DOScale(1.0f, 0.4f);

		RoomCleanManager.Instance.uiController.HideFirstBar();
		ZoomIn(1.2f, new Vector3(-0.54f, -0.93f, 0.0f), 0.4f);
		seq.Play();
        BlockLayer.Show("BlockLayer2");
        // The desk rubbish colliders come on only after the zoom finishes, so desk items cannot be
        // picked up until then.
        seq.OnComplete(() =>
			{
				m_CleanDeskTips.gameObject.SetActive(true);
                BlockLayer.Remove();
                m_RubbishOnDesk1.GetComponent<Collider2D>().enabled = true;
				m_RubbishOnDesk2.GetComponent<Collider2D>().enabled = true;
				m_RubbishOnDesk3.GetComponent<Collider2D>().enabled = true;
			});

		m_CurrentHoverTool = tool;
	}

	/// <summary>
	/// Puts the dropped desk item on m_RubbishPlate and tweens it to a fixed world spot picked by
	/// object name; any name other than the first two takes the third spot.
	/// </summary>
	public void OnRubbishOnDeskHover(SpriteCollisionTriggerTool tool)
	{
		tool.enabled = false;
		tool.m_drag.enabled = false;
		tool.m_drag.dragTarget.SetParent(m_RubbishPlate);
		Sequence seq = DOTween.Sequence();
		if (tool.gameObject.name.Equals("RubbishOnDesk1"))
		{
			seq.Append(tool.m_drag.dragTarget.DOMove(new Vector3(0, -0.52f, 0), 0.4f));
		}
		else if (tool.gameObject.name.Equals("RubbishOnDesk2"))
		{
			seq.Append(tool.m_drag.dragTarget.DOMove(new Vector3(-0.3f, -0.55f, 0), 0.4f));
		}
		else
		{
			seq.Append(tool.m_drag.dragTarget.DOMove(new Vector3(0.3f, -0.55f, 0), 0.4f));
		}
		seq.Play();
		AudioManager.Instance.PlaySoundEffect("Common/blusher_use");
        BlockLayer.Show("BlockLayer2");
        seq.OnComplete(() =>
			{
				// The count goes up when the tween ends, so the third item finishes its move
				// before the zoom-out, the STEP_2 effects and the return of the Tool2 tool.
				m_RubbishOnDeskCount++;

				if (m_RubbishOnDeskCount >= 3)
				{
					RoomCleanManager.Instance.uiController.ShowFirstBar();
					ZoomOut();
					if (!RoomCleanManager.Instance.STEP_2)
					{
						RoomCleanManager.Instance.STEP_2 = true;
						RoomCleanManager.Instance.uiController.EnableTool5();
						RoomCleanManager.Instance.quanpingParticle.Play();
						RoomCleanManager.Instance.CheckLevelComplete(true);
						AudioManager.Instance.PlaySoundEffect("UI/magic");
					}
					m_CurrentHoverTool.drager.BackPosition();
					m_CurrentHoverTool.SetDragEnable(false);
					m_CurrentHoverTool.enabled = true;
				}
                BlockLayer.Remove();
            });
	}

	public void OnRubbishOnDeskStartDrag(SpriteDrag spDrag)
	{
		// The item draws on the UI sorting layer while dragged and goes back to Default when its
		// drag tweens back.
		spDrag.transform.Find("Image").GetComponent<SpriteRenderer>().sortingLayerName = "UI";
		spDrag.OnTweenBackAction -= OnRubbishOnDeskEndDrag;
		spDrag.OnTweenBackAction += OnRubbishOnDeskEndDrag;
	}

	public void OnRubbishOnDeskEndDrag(SpriteDrag spDrag)
	{
		spDrag.transform.Find("Image").GetComponent<SpriteRenderer>().sortingLayerName = "Default";
	}

	public void OnTool3Hover(CollisionTriggerTool tool)
	{
		tool.HideDraggingTip();
		tool.enabled = false;
		tool.SetDragEnable(false);
        BlockLayer.Show("BlockLayer2");
        StartCoroutine(PlaySprayAnim(tool));
	}

	/// <summary>
	/// The drag target snaps at once to 1 unit left and 0.15 below the item; then three bursts of
	/// 0.5 s spray and 0.5 s pause fade the sibling CleanWater to alpha 0.3, 0.6 and 1. With the
	/// last pause, about 4 s pass before the count.
	/// </summary>
	public IEnumerator PlaySprayAnim(CollisionTriggerTool tool)
	{
		Transform item = tool.currentCollider.transform;
		tool.drager.dragTarget.DOMove(item.position + new Vector3(-1f, -0.15f, 0), 0);
		yield return new WaitForSeconds(0.5f);
		Transform cleanWater = item.transform.parent.Find("CleanWater");
		cleanWater.gameObject.SetActive(true);
		AudioManager.Instance.PlaySoundEffect("Level_RoomClean/cleanser_spray");
		tool.drager.dragTarget.transform.GetComponentInChildren<ParticleSystem>().Play();
		cleanWater.GetComponent<SpriteRenderer>().DOFade(0.3f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		tool.drager.dragTarget.transform.GetComponentInChildren<ParticleSystem>().Stop();
		yield return new WaitForSeconds(0.5f);
		AudioManager.Instance.PlaySoundEffect("Level_RoomClean/cleanser_spray");
		tool.drager.dragTarget.transform.GetComponentInChildren<ParticleSystem>().Play();
		cleanWater.GetComponent<SpriteRenderer>().DOFade(0.6f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		tool.drager.dragTarget.transform.GetComponentInChildren<ParticleSystem>().Stop();
		yield return new WaitForSeconds(0.5f);
		AudioManager.Instance.PlaySoundEffect("Level_RoomClean/cleanser_spray");
		tool.drager.dragTarget.transform.GetComponentInChildren<ParticleSystem>().Play();
		cleanWater.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		tool.drager.dragTarget.transform.GetComponentInChildren<ParticleSystem>().Stop();
		yield return new WaitForSeconds(0.5f);
		// Removes the Arrow child and destroys currentCollider before the tool goes back and is
		// re-enabled.
		Destroy(tool.currentCollider.transform.Find("Arrow").gameObject);
		DestroyObject(tool.currentCollider);
		tool.drager.BackPosition();
		tool.SetDragEnable();
		tool.enabled = true;
		yield return new WaitForSeconds(0.5f);

		m_SprayCount++;
		// After the second sprayed spot, tool 3 is turned off and tool 6 turned on.
		if (m_SprayCount >= 2)
		{
			RoomCleanManager.Instance.uiController.DeactiveTool(3);
			RoomCleanManager.Instance.uiController.ActiveTool(6);
		}
        BlockLayer.Remove();
    }

	/// <summary>
	/// BlockLayer stays up past this sequence; OnTool4Callback removes it only after the drag
	/// target's return tween ends.
	/// </summary>
	public void OnTool4Hover(CollisionTriggerTool tool)
	{
		tool.SetDragEnable(false);
		tool.enabled = false;
		Sequence seq = DOTween.Sequence();
		Transform item = tool.currentCollider.transform;
		seq.Append(tool.drager.dragTarget.DOMove(item.transform.position, 0.4f));
		seq.Play();
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        BlockLayer.Show("BlockLayer2");
        seq.OnComplete(() =>
			{
				tool.drager.OnTweenOverAction -= OnTool4Callback;
				tool.drager.OnTweenOverAction += OnTool4Callback;
				tool.drager.BackPosition();
				tool.SetDragEnable();
				tool.enabled = true;

			});
	}

	void OnTool4Callback(UGUIDrag drager)
	{
		RoomCleanManager.Instance.uiController.ShowSecondBarWithTTIcons();
		AudioManager.Instance.PlaySoundEffect("Level_RoomClean/time_to_creative");
        BlockLayer.Remove();
    }

	public void OnTOol5Hover(CollisionTriggerTool tool)
	{
		tool.SetDragEnable(false);
		tool.enabled = false;
		Sequence seq = DOTween.Sequence();
		Transform item = tool.currentCollider.transform;
		seq.Append(tool.drager.dragTarget.DOMove(item.transform.position, 0.4f));
		seq.Play();
        BlockLayer.Show("BlockLayer2");
        // Unlike tool 4, input is unblocked as soon as the move ends; the tableware popup opens
        // after the return tween, anchored to the drag's transform.
        seq.OnComplete(() =>
			{
				tool.drager.OnTweenOverAction -= OnTool5Callback;
				tool.drager.OnTweenOverAction += OnTool5Callback;
				tool.drager.BackPosition();
				tool.SetDragEnable();
				tool.enabled = true;
                BlockLayer.Remove();
            });
	}

	public void OnTool5Callback(UGUIDrag drager)
	{
		RoomCleanManager.Instance.uiController.ShowTablewarePopup(drager.transform);
	}

	/// <summary>
	/// Same 0.02-per-call fade as the ground rubbish, but the sibling Dirty sprite gets the same
	/// colour so both vanish together.
	/// </summary>
	public void OnTool6Hover(CollisionTriggerTool tool)
	{
		tool.HideDraggingTip();
		Vector3 current = tool.currentCollider.transform.position;
		Color c = tool.currentCollider.transform.GetComponent<SpriteRenderer>().color;
		c.a = c.a - 0.02f;
		if (c.a <= 0.0f)
		{
			c.a = 0.0f;
		}
		tool.currentCollider.transform.GetComponent<SpriteRenderer>().color = c;
		tool.currentCollider.transform.parent.Find("Dirty").GetComponent<SpriteRenderer>().color = c;

		if (c.a == 0)
		{
			c.a = 0.0f;
			var image =tool.currentCollider.GetComponent<SpriteRenderer> ();
			tool.currentCollider.transform.SetParent(tool.drager.dragTarget.transform);
			RoomCleanManager.Instance.quanpingsmallParticle.transform.position = current;
			RoomCleanManager.Instance.quanpingsmallParticle.Play();
			AudioManager.Instance.PlaySoundEffect("UI/shiny");

			m_DirtyClearCount++;
			// On the second cleared spot the callback is subscribed before BackPosition, so STEP_3
			// is handled once the return tween ends.
			if (m_DirtyClearCount >= 2)
			{
				tool.drager.OnTweenOverAction -= OnTool6Callback;
				tool.drager.OnTweenOverAction += OnTool6Callback;
				tool.drager.BackPosition();
				tool.SetDragEnable();
				tool.enabled = true;
			}

			tool.currentCollider.gameObject.SetActive(false);
		}
	}

	void OnTool6Callback(UGUIDrag drager)
	{
		// The callback stays subscribed, so the count and STEP_3 are checked again to keep later
		// returns of the tool from repeating the effects.
		if (m_DirtyClearCount >= 2 && !RoomCleanManager.Instance.STEP_3)
		{
			RoomCleanManager.Instance.STEP_3 = true;
			RoomCleanManager.Instance.uiController.EnableTool5();
			RoomCleanManager.Instance.quanpingParticle.Play();
			RoomCleanManager.Instance.CheckLevelComplete(true);
			AudioManager.Instance.PlaySoundEffect("UI/magic");
		}
	}

	public void SetDecorateInfo(SpriteRenderer decorate, string imagePath, Vector3 pos, int sortingOrder)
	{
		// The position is set at once, the image is loaded by a coroutine with an empty callback,
		// and the particle starts right away.
		decorate.transform.localPosition = pos;
		decorate.sortingOrder = 0;
		StartCoroutine(LoadSpriteAndReplace(imagePath, decorate, (obj) => {}));
		decorate.GetComponentInChildren<ParticleSystem>().Play();
	}

	public void ChangeTT(GameObject go)
	{
		// The number after the last underscore picks the style, for example TT_7 gives Style7.png;
		// with no underscore the whole name is parsed, and text that is not a number throws
		// FormatException.
		int tag = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));
		AudioManager.Instance.PlaySoundEffect("Common/stars");
		GamePageManager.gamePageInstance.SetSounds(new string[]
		{
			"Common/cool",
			"Common/great",
			"Common/nice",
			"Common/lovely"
		});
		GamePageManager.gamePageInstance.PlayRandomSound();
		SpriteRenderer decorate = m_ChairTT.GetChild(0).GetComponent<SpriteRenderer>();
		// Unity's bool test on objects is false for destroyed objects too, so a sprite freed
		// earlier is skipped.
		if (decorate.sprite && decorate.sprite.texture)
		{
			DestroyImmediate(decorate.sprite.texture, false);
			DestroyImmediate(decorate.sprite, false);
		}
		string imagePath = "Level_RoomClean/TT/Style" + tag + ".png";
		// Only tags 1 to 10 load a new image; the old sprite is destroyed above for any tag.
		switch (tag)
		{
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
			SetDecorateInfo(decorate, imagePath, new Vector3(0.29f, -0.84f, 0), 0);
			break;
		}
	}

	public void ChangeTablWare(int index)
	{
		AudioManager.Instance.PlaySoundEffect("Common/stars");
		SpriteRenderer rend= m_Tableware.Find("Image").GetComponent<SpriteRenderer>();
		// The index becomes the file name, for example 3 gives Level_RoomClean/Tableware/3.png.
		string spUrl = "Level_RoomClean/Tableware/" + index + ".png";
		Debug.LogError("ChangeTablWare load image url:" + spUrl);
		StartCoroutine(LoadSpriteAndReplace(spUrl, rend,((obj)=>{Debug.LogError("111111111111111111111111");})));
		AudioManager.Instance.PlaySoundEffect("Common/unlock_gift");

		rend.GetComponentInChildren<ParticleSystem>().Play();
	}

	/// <summary>
	/// Plays the story: the skin animation starts after one frame, the skip button appears at 2.5
	/// s, and the next button shows about 31.7 s in, after nine timed dialogue lines.
	/// </summary>
	public IEnumerator ShowAnim()
	{
        AudioManager.Instance.PlayBgMusic(storyBgMusic,true);
        talkController.gameObject.SetActive(true);

		yield return new WaitForEndOfFrame();
		anim.AnimationName = "animation";

		yield return new WaitForSeconds(2.5f);
		btnSkip.DOScale(1.0f, 0.7f).SetEase(Ease.OutBack);
		talkController.ShowRight("dialog/dialogue4_1.png", "Level_Party/dialogue7",false);
		yield return new WaitForSeconds(4.5f);
		talkController.Hide();

		yield return new WaitForSeconds(1.5f);
		talkController.ShowRight("dialog/dialogue4_2.png", "Level_Party/dialogue8",false);
		yield return new WaitForSeconds(1.8f);
		talkController.ShowLeft("dialog/dialogue4_3.png", "Level_Party/dialogue9",false);
		yield return new WaitForSeconds(2.9f);
		talkController.ShowRight("dialog/dialogue4_4.png", "Level_Party/dialogue10",false);
		yield return new WaitForSeconds(3.5f);
		talkController.ShowLeft("dialog/dialogue4_5.png", "Level_Party/dialogue11",false);
		yield return new WaitForSeconds(4.0f);
		talkController.Hide();

		talkController.ShowLeft("dialog/dialogue4_6.png", "Level_Party/dialogue12",false,1);
		yield return new WaitForSeconds(2.0f);
		talkController.ShowRight("dialog/dialogue4_7.png", "Level_Party/dialogue13",false);
		yield return new WaitForSeconds(4.8f);
		talkController.ShowLeft("dialog/dialogue4_8.png", "Level_Party/dialogue14",false);
		yield return new WaitForSeconds(2.2f);
		talkController.ShowRight("dialog/dialogue4_9.png", "Level_Party/dialogue15",false);
		yield return new WaitForSeconds(2.0f);
		talkController.ShowNextBtn();

		talkController.onNext = () =>
		{
			// Unity's null check also skips a button that OnClickSkip has already destroyed.
			if(btnSkip)
			{
				GameObject.Destroy(btnSkip.gameObject);
			}

			talkController.Hide();
			RoomCleanManager.Instance.StartCoroutine (RoomCleanManager.Instance.ShowLevelComplete ());
		};
	}

	public void OnClickSkip()
	{
		AudioManager.Instance.PlaySoundEffect("UI/button_common");
		// Killing the scale-in tween and turning off raycasts keep a second click from landing
		// during the 0.75 s shrink.
		btnSkip.DOKill(false);
		btnSkip.GetComponent<Graphic>().raycastTarget = false;
		btnSkip.DOScale(0.0f, 0.75f).SetEase(Ease.InBack).OnComplete(() =>
		{
			GameObject.Destroy(btnSkip.gameObject);
		});

		// Stops ShowAnim and every other coroutine started on this component, a spray animation
		// included.
		this.StopAllCoroutines();

		RoomCleanManager.Instance.storyController.StopStoryAnim();
		DialogManager.GetInstance().SetActive(false);
		DialogManager.GetInstance().HideAll();

		RoomCleanManager.Instance.StartGame();
	}

	void OnDisable()
	{

	}

	public void ShowDrinkDecorate(int[] colorIndex)
	{
		m_DrinkDecorate.gameObject.SetActive(true);
		SetDrinkDecvorateColor(colorIndex);
	}

	/// <summary>
	/// The index order is reversed, and each index picks a row of three colours: colorIndex {1, 0,
	/// 2} gives Color1 entry 6, Color2 entry 1 and Color3 entry 5. m_DrinkColors must hold more
	/// than 3 × the largest index + 2 entries.
	/// </summary>
	void SetDrinkDecvorateColor(int[] colorIndex)
	{
		m_DrinkDecorate.Find("Color1").GetComponent<SpriteRenderer>().color = m_DrinkColors[colorIndex[2] * 3];
		m_DrinkDecorate.Find("Color2").GetComponent<SpriteRenderer>().color = m_DrinkColors[colorIndex[1] * 3 + 1];
		m_DrinkDecorate.Find("Color3").GetComponent<SpriteRenderer>().color = m_DrinkColors[colorIndex[0] * 3 + 2];
	}

	/// <summary>
	/// Scale and local position tween side by side with the same ease; ZoomOut goes back to scale 1
	/// at the local origin over 0.4 s.
	/// </summary>
	public void ZoomIn(float scale, Vector3 endPos, float duration)
	{
		m_Container.DOScale(scale, duration).SetEase(Ease.OutQuart);
		m_Container.DOLocalMove(endPos, duration).SetEase(Ease.OutQuart);
	}

	public void ZoomOut()
	{
		m_Container.DOScale(1.0f, 0.4f).SetEase(Ease.OutQuart);
		m_Container.DOLocalMove(Vector3.zero, 0.4f).SetEase(Ease.OutQuart);
	}
}
