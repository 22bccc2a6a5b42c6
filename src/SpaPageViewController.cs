/*
 * Runs one spa level's scene. It swaps the girls' textures on Init and restores them on disable,
 * and it reacts to drag tools hovering over face colliders with tweens, sounds and particles. Most
 * handlers turn the tool off, tween it onto the collider, and restore and return it when the tween
 * ends. Counters track how many areas are finished. When a count reaches its target, a one-shot
 * handler is hooked on the drager's OnTweenOverAction, so the SpaPageManager STEP flag is set and
 * CheckLevelComplete is called only after the tool has gone back. BlockLayer.Show/Remove pairs
 * block input during these tweens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;

public class SpaPageViewController : BaseView {
	[Space]
	public SpriteRenderer bg;
	/// <summary>
	/// Init replaces this Material's mainTexture and keeps the previous texture in the cached field
	/// below, so that OnDisable can put it back. The change lands on the Material itself, so every
	/// renderer using it sees the swapped texture.
	/// </summary>
	public Material m_Girl1Mat;
	private Texture m_CachedGirl1Texture;
	public Material m_Girl2Mat;
	private Texture m_CachedGirl2Texture;
	public Transform m_Girl1;
	public Transform m_Girl2;
	public Transform m_NotebookCollider;
	public Transform m_Hairband;//皮筋
	public SpriteRenderer m_Hair2Back;
	public SpriteRenderer m_Hair3Back;
	public SpriteRenderer m_Hair2Front1;
	public SpriteRenderer m_Hair2Front2;
	public SpriteRenderer m_Hair2Front3;
	public SpriteRenderer m_Hair3Front1;
	public SpriteRenderer m_Hair3Front2;
	public SpriteRenderer m_Schoolbag;
	public Transform m_FaceDiry;
	public Transform m_Freckle;
	public Transform waterPrefab;
	public FoamTool foamTool;
	public ScribbleCheckData m_FullFaceCheckData;
	/// <summary>
	/// Starts at 3, one per inflamed area. PlayInflamedDisappearAnim subtracts one per area, and
	/// reaching 0 completes STEP_3.
	/// </summary>
	private int m_InflamedCount = 3;	//红肿消去计数
	/// <summary>
	/// Indexed by the area number parsed in OnTool3Hover. Its length of 3 limits the valid area
	/// numbers to 1 through 3.
	/// </summary>
	public bool[] m_CreamIsAcrive = new bool[3];	//各个区域的霜是否已经点过

	/// <summary>
	/// Each of these four counters finishes its step when it reaches 2.
	/// </summary>
	private int m_TearCount;
	private int m_WaterCount;
	private int m_EyeCount;
	private int m_BloodCount;//已经涂了几次胭脂
	private int m_hoverHairTick = 0;
	private int m_hairShowIndex = 0;

	/// <summary>
	/// Set by OnTool4Hover and read by OnTool4Complete, so OnTool4Complete needs OnTool4Hover to
	/// have run first.
	/// </summary>
	private CollisionTriggerTool m_CurrentTool;
	/// <summary>
	/// Becomes true in OnTool5Complete. After that, OnTool1Hover no longer resets the foam check
	/// data, and CheckTool6Complete may finish STEP_2.
	/// </summary>
	private bool m_Tool5Com;
    /// <summary>
    /// Records each material's current texture before overwriting it, so OnDisable can restore it.
    /// Each dictionary lookup throws if that path has not been loaded. The schoolbag and hairband
    /// start hidden; SchoolBagComplete and OnTool1Hover show them.
    /// </summary>
    public void Init()
    {
        bg.sprite = BasePageManager.loadedSprite["Level_Makeup/bg.jpg"];
        m_CachedGirl1Texture = m_Girl1Mat.mainTexture;
        m_Girl1Mat.mainTexture = BasePageManager.loadedTexture2D["Level_Spa/Girl1.png"];

        m_CachedGirl2Texture = m_Girl2Mat.mainTexture;
        m_Girl2Mat.mainTexture = BasePageManager.loadedTexture2D["Level_Spa/Girl2.png"];

        m_Schoolbag.sprite = BasePageManager.loadedSprite["Level_Spa/SchoolBagPopup/bag_close.png"];
        m_Schoolbag.gameObject.SetActive(false);

        m_Hairband.GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite["Level_Spa/hairband.png"];
        m_Hairband.gameObject.SetActive(false);
    }

    /// <summary>
    /// 还原关卡内纹理资源
    /// 除非两个人合并成一个人物，否则场景之间不共用Material资源(Material坑也很多)
    /// 否则会引起不可预知的错误.
    /// 更甚者可能冲掉CacheWarmup的Material(各种Shader对应的Keywords全部不同)
    /// </summary>
	void OnDisable()
	{
    	// Unity's object-to-bool test skips the restore when Init never ran (the cache is null) or
    	// when the material has been destroyed.
    	if (m_CachedGirl1Texture && m_Girl1Mat)
            m_Girl1Mat.mainTexture = m_CachedGirl1Texture;
        if (m_CachedGirl2Texture && m_Girl2Mat)
            m_Girl2Mat.mainTexture = m_CachedGirl2Texture;
	}

	public void ShowGirl1()
	{
		// Slides in to local x 0 over 0.4 s; HideGirl1 moves her out to x 8 in 0.1 s.
		m_Girl1.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutBack);
	}

	public void HideGirl1()
	{
		m_Girl1.DOLocalMoveX(8f, 0.1f).SetEase(Ease.OutBack);
	}

	public void ShowGirl2()
	{
		m_Girl2.DOLocalMoveX(-1.5f, 0.4f).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Called again and again while the tool hovers, and each call lowers alpha by 0.01. From full
	/// opacity an area vanishes after about 91 calls, because 1 − 0.91 = 0.09, which is below 0.1.
	/// </summary>
	public void OnHoverTear(CollisionTriggerTool tool)
	{
		//修改目标区域alpha
		var sprite = tool.currentCollider.GetComponent<SpriteRenderer>();
		var color = sprite.color;
		color.a -= 0.01f;
		sprite.color = color;

		//目标alpha接近0，缩放靠近target
		if (color.a < 0.1f)
		{
			SpaPageManager.Instance.togetherParticle.transform.position = tool.currentCollider.transform.position;
			SpaPageManager.Instance.togetherParticle.Play();
			AudioManager.Instance.PlaySoundEffect("UI/shiny");
			m_TearCount++;
			Destroy(sprite.gameObject);
			//已经删掉了所有区域，脸部清洁
			if (m_TearCount == 2)
			{
				tool.drager.OnTweenOverAction -= Tool2Back;
				tool.drager.OnTweenOverAction += Tool2Back;
			}
		}
	}

	/// <summary>
	/// Same fade-out rule as OnHoverTear, but it completes STEP_3 through Tool3Back.
	/// </summary>
	public void OnHoverWater(CollisionTriggerTool tool)
	{
		//修改目标区域alpha
		var sprite = tool.currentCollider.GetComponent<SpriteRenderer>();
		var color = sprite.color;
		color.a -= 0.01f;
		sprite.color = color;

		//目标alpha接近0，缩放靠近target
		if (color.a < 0.1f)
		{
			SpaPageManager.Instance.togetherParticle.transform.position = tool.currentCollider.transform.position;
			SpaPageManager.Instance.togetherParticle.Play();
			AudioManager.Instance.PlaySoundEffect("UI/shiny");
			m_WaterCount++;
			Destroy(sprite.gameObject);
			//已经删掉了所有区域，脸部清洁
			if (m_WaterCount == 2)
			{
				tool.drager.OnTweenOverAction -= Tool3Back;
				tool.drager.OnTweenOverAction += Tool3Back;
			}
		}
	}

	/// <summary>
	/// Unsubscribes itself first so it fires once. The STEP_2 check means only the first completion
	/// plays the effect and calls CheckLevelComplete.
	/// </summary>
	private void Tool2Back(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= Tool2Back;
		if (!SpaPageManager.Instance.STEP_2)
		{
			SpaPageManager.Instance.quanpingParticle.Play();
			SpaPageManager.Instance.STEP_2 = true;
			SpaPageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
		}
	}

	private void Tool3Back(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= Tool3Back;
		if (!SpaPageManager.Instance.STEP_3)
		{
			SpaPageManager.Instance.quanpingParticle.Play();
			SpaPageManager.Instance.STEP_3 = true;
			SpaPageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
		}
	}

	/// <summary>
	/// The tool is disabled and undraggable during the 0.4 s move, so it cannot start a second
	/// hover. It is restored in OnComplete before the cutscene starts.
	/// </summary>
	public void OnHoverClothes(CollisionTriggerTool tool)
	{
		tool.HideDraggingTip();
		tool.SetDragEnable(false);
		tool.enabled = false;
		tool.drager.dragTarget.DOMove(tool.currentCollider.transform.position, 0.4f).OnComplete(() =>
		{
			tool.drager.BackPosition();
			tool.drager.SetDefaultPosition();
			tool.SetDragEnable(true);
            tool.enabled = true;
            SpaPageManager.Instance.uiController.HideFirstBar1();
            SpaPageManager.Instance.uiController.HideBtns();
            StartCoroutine(PlayChangeClothseAnim());
		});
	}

	/// <summary>
	/// Timeline from start: knock at 1 s, dialog 0 at 3 s, text 1 at 6.4 s, dialog 2 at 8.2 s,
	/// flash and hiding girl 1 at 14.2 s, girl 2 at 14.7 s, UI2 at 15.7 s.
	/// </summary>
	public IEnumerator PlayChangeClothseAnim()
	{
		SpaPageManager.Instance.uiController.HideFirstBar1();
		//playfabanimation
		m_Girl1.Find("AnimRoot").GetComponent<Animator>().Play("change2");
		yield return new WaitForSeconds(1f);
		AudioManager.Instance.PlaySoundEffect("Level_Spa/Knocking_01");
		yield return new WaitForSeconds(2f);
        SpaPageManager.Instance.storyController.ShowSkipButton();
		DialogManager.GetInstance().SetActive(true);
		DialogManager.GetInstance().ShowDialog(0);
		yield return new WaitForSeconds(3.4f);
		DialogManager.GetInstance().ChangeText(1);
		yield return new WaitForSeconds(1.8f);
		DialogManager.GetInstance().ShowDialog(2);
		yield return new WaitForSeconds(6f);
		StartCoroutine(SpaPageManager.Instance.uiController.FlashWhiteScreen());
        SpaPageManager.Instance.storyController.HideSkipButton();
		HideGirl1();
		yield return new WaitForSeconds(0.5f);
		ShowGirl2();
		yield return new WaitForSeconds(1f);
        StartCoroutine(SpaPageManager.Instance.uiController.ShowUI2());
    }

    /// <summary>
    /// Input stays blocked from here until the end of the 0.5 s tween's OnComplete.
    /// </summary>
    public void OnTool1Hover(CollisionTriggerTool tool)
    {
        BlockLayer.Show("BlockLayer2");
        tool.HideDraggingTip();
        tool.SetDragEnable(false);
        tool.enabled = false;

        AudioManager.Instance.PlaySoundEffect("Common/comb_use");
        tool.drager.dragTarget.DOMove(tool.currentCollider.transform.position, 0.5f).OnComplete(() =>
        {
            m_Hairband.gameObject.SetActive(true);
            // Once OnTool5Complete has set m_Tool5Com, the foam tool's check data is left as it
            // is.
            if (!m_Tool5Com)
            {
                foamTool.ResetCheckData(m_FullFaceCheckData);
            }
            tool.SetDragEnable(true);
            tool.enabled = true;
            tool.drager.BackPosition();
            tool.drager.SetDefaultPosition();
            if (!SpaPageManager.Instance.STEP_1)
            {
                SpaPageManager.Instance.quanpingParticle.Play();
                SpaPageManager.Instance.STEP_1 = true;
                SpaPageManager.Instance.CheckLevelComplete();
                AudioManager.Instance.PlaySoundEffect("UI/magic");
            }
            BlockLayer.Remove();
        });
    }

	#region 海绵泡泡(红肿...)
	public void OnTool3Hover(CollisionTriggerTool tool)
	{
		// Reads the area number from the collider name, starting at its ninth character, and makes
		// it zero-based; a trailing "2" gives index 1. A name that doesn't end in 1 to 3 throws in
		// the parse or the array access.
		int index = int.Parse(tool.currentCollider.name.Substring(8)) - 1;
		// Hover fires repeatedly, so this guard makes each area run its animation only once.
		if (m_CreamIsAcrive[index])
			return;
		m_CreamIsAcrive[index] = true;//当前区域已经被清洁过

		tool.HideDraggingTip();
		StartCoroutine(PlayInflamedDisappearAnim(tool));
	}

	/// <summary>
	/// Takes 2.6 s in all: a 0.5 s move, 0.5 s of cream growth, a 0.8 s cream fade and a 0.8 s
	/// redness fade.
	/// </summary>
	public IEnumerator PlayInflamedDisappearAnim(CollisionTriggerTool tool)
	{
		// Both children are looked up now, because tool.currentCollider may point at another area
		// by the time the waits end.
		Transform cream = tool.currentCollider.transform.Find("Cream");
		Transform inflamed = tool.currentCollider.transform.Find("Inflamed");
		tool.drager.dragTarget.DOMove(tool.currentCollider.transform.position + new Vector3(-0.53f, -0.6f, 0), 0.5f);
		yield return new WaitForSeconds(0.5f);

		AudioManager.Instance.PlaySoundEffect("Level_FacialCare/squeeze");
		cream.gameObject.SetActive(true);

		// The cream grows from zero to its authored x scale, which is applied to all axes.
		float creamScale = cream.localScale.x;
		cream.localScale = Vector3.zero;
		cream.DOScale(creamScale, 0.3f);
		yield return new WaitForSeconds(0.5f);

		cream.GetComponent<SpriteRenderer>().DOFade(0, 0.8f);
		yield return new WaitForSeconds(0.8f);

		AudioManager.Instance.PlaySoundEffect("Level_FacialCare/shampoo_use");
		inflamed.GetComponent<SpriteRenderer>().DOFade(0, 0.8f);
		yield return new WaitForSeconds(0.8f);

		// The third finished area brings the count to 0. That returns the sponge and completes
		// STEP_3, which the water path also sets through Tool3Back.
		m_InflamedCount--;
		if (m_InflamedCount <= 0)
		{
            //清洁海绵归位
	        tool.drager.BackPosition();

            AudioManager.Instance.PlaySoundEffect("Level_FacialCare/much_better");
			if (!SpaPageManager.Instance.STEP_3)
			{
				SpaPageManager.Instance.quanpingParticle.Play();
				SpaPageManager.Instance.STEP_3 = true;
				SpaPageManager.Instance.CheckLevelComplete();
                AudioManager.Instance.PlaySoundEffect("UI/magic");
			}
		}
		// The area whose cream played, even if the sponge has moved on to another.
		cream.parent.gameObject.SetActive(false);
	}
	#endregion

	#region 学习袋
	/// <summary>
	/// Shows the school bag popup after a 0.3 s move. STEP_5 for this path is set later, in
	/// SchoolBagComplete.
	/// </summary>
	public void OnTool5Hover(CollisionTriggerTool tool)
	{
		BlockLayer.Show("BlockLayer2");
        tool.HideDraggingTip();
		tool.SetDragEnable(false);
		tool.enabled = false;
		tool.drager.dragTarget.DOMove(tool.currentCollider.transform.position, 0.3f).OnComplete(() =>
		{
            SpaPageManager.Instance.uiController.ShowSchoolBagPopup(tool.transform);
            tool.drager.BackPosition();
			tool.SetDragEnable(true);
			tool.enabled = true;
            BlockLayer.Remove();
		});
	}
	#endregion

	#region 胭脂
	public void OnHoverBlood(CollisionTriggerTool tool)
	{
        BlockLayer.Show("BlockLayer2");
        tool.HideDraggingTip();
		tool.SetDragEnable(false);
		tool.enabled = false;
		Transform target = tool.drager.dragTarget;
		// Shrinks the tool to 0.3 while it moves onto the cheek.
		target.DOScale(0.3f, 0.3f);
        target.DOMove(tool.currentCollider.transform.position, 0.3f)
			.OnComplete(()=>
			{
				target.GetComponentInChildren<ParticleSystem>().Play();
				AudioManager.Instance.PlaySoundEffect("Common/comb_use");
                StartCoroutine(PlayFacePowderAnim(target));
                SpriteRenderer sprite = tool.currentCollider.transform.GetComponent<SpriteRenderer>();
                // Fades 0.6 → 0.3 → 0 over 3.4 s (three 0.6 s fades with two 0.8 s holds). That
                // outlasts PlayFacePowderAnim's 2.7 s, so the tool returns only after the dabbing
                // ends.
                Sequence seq = DOTween.Sequence();
                seq.Append(sprite.DOFade(0.6f, 0.6f));
                seq.AppendInterval(0.8f);
                seq.Append(sprite.DOFade(0.3f, 0.6f));
                seq.AppendInterval(0.8f);
                seq.Append(sprite.DOFade(0f, 0.6f));
                seq.Play();
                seq.OnComplete(() =>
                {
                    SpaPageManager.Instance.togetherParticle.transform.position = tool.currentCollider.transform.position;
                    SpaPageManager.Instance.togetherParticle.Play();
                    AudioManager.Instance.PlaySoundEffect("UI/shiny");
                    tool.currentCollider.gameObject.SetActive(false);
                    m_BloodCount++;
                    // On the second cheek, the tool's return triggers OnTool5SuccessBack, which
                    // sets STEP_5.
                    if (m_BloodCount == 2)
                    {
                        tool.drager.OnTweenOverAction -= OnTool5SuccessBack;
                        tool.drager.OnTweenOverAction += OnTool5SuccessBack;
                    }
                    tool.drager.BackPosition();
                    tool.SetDragEnable(true);
                    tool.enabled = true;
                    BlockLayer.Remove();
                });
            });
	}

	/// <summary>
	/// Three dabs, each growing to 0.4 over 0.6 s and then shrinking to 0.3. The 0.1-unit nudges
	/// are relative to the current position, so they add up.
	/// </summary>
	public IEnumerator PlayFacePowderAnim(Transform target)
	{
		target.DOScale(0.4f, 0.6f);
		yield return new WaitForSeconds(0.6f);
		target.DOScale(0.3f, 0.3f);
		target.DOMove(target.position + new Vector3(0.1f, 0.1f, 0), 0.2f);
		yield return new WaitForSeconds(0.3f);
		target.GetComponentInChildren<ParticleSystem>().Play();
		AudioManager.Instance.PlaySoundEffect("Common/comb_use");
		target.DOScale(0.4f, 0.6f);
		yield return new WaitForSeconds(0.6f);
		target.DOScale(0.3f, 0.3f);
		target.DOMove(target.position + new Vector3(0, -0.1f, 0), 0.2f);
		yield return new WaitForSeconds(0.3f);
		target.GetComponentInChildren<ParticleSystem>().Play();
		AudioManager.Instance.PlaySoundEffect("Common/comb_use");
		target.DOScale(0.4f, 0.6f);
		yield return new WaitForSeconds(0.6f);
		target.DOScale(0.3f, 0.3f);
		target.DOMove(target.position + new Vector3(-0.1f, 0, 0), 0.2f);
		target.GetComponentInChildren<ParticleSystem>().Play();
		AudioManager.Instance.PlaySoundEffect("Common/comb_use");
	}
	#endregion

	#region 清水(需要把红红退掉)
	public void OnHoverEye(CollisionTriggerTool tool)
	{
        BlockLayer.Show("BlockLayer2");
        tool.HideDraggingTip();
		tool.SetDragEnable(false);
		tool.enabled = false;
		Transform target = tool.drager.dragTarget;
		// Places the tool so its trigger point sits 0.5 above the eye, using the drager's stored
		// offset.
		target.DOMove(tool.currentCollider.transform.position + tool.drager.orginToTriggerOffset + Vector3.up * 0.5f, 0.3f).OnComplete(
			() =>
			{
				// The drop spawns at the trigger point under this view. Its 0.2 s fade-in, 0.6 s
				// hold and 0.2 s fade-out match its 1 s move, and it is destroyed at 1.2 s, after
				// that move has ended.
				Transform water = Instantiate(waterPrefab);
				water.SetParent(transform);
				water.localScale = Vector3.one;
				water.position = tool.drager.triggerPos.position;
				SpriteRenderer waterSprite = water.GetComponent<SpriteRenderer>();
				waterSprite.color = new Color(1, 1, 1, 0f);
				Sequence waterSeq = DOTween.Sequence();
				waterSeq.Append(waterSprite.DOFade(1f, 0.2f));
				waterSeq.AppendInterval(0.6f);
				waterSeq.Append(waterSprite.DOFade(0f, 0.2f));
				waterSeq.Play();
				AudioManager.Instance.PlaySoundEffect("Level_Spa/waterDrop");
				water.DOMove(tool.currentCollider.transform.position, 1f).OnComplete(
					() =>
					{
						SpriteRenderer eyeSprite = tool.currentCollider.GetComponent<SpriteRenderer>();
						Sequence eyeSeq = DOTween.Sequence();
						eyeSeq.Append(eyeSprite.DOFade(0.5f, 0.2f));
						eyeSeq.AppendInterval(0.6f);
						eyeSeq.Append(eyeSprite.DOFade(0f, 0.2f));
						eyeSeq.Play();
						// The red overlay fades from 0.2 s to 0.8 s, inside the eye's 1 s
						// sequence.
						tool.currentCollider.transform.Find("EyeRed").GetComponent<SpriteRenderer>().DOFade(0, 0.6f).SetDelay(0.2f);
						eyeSeq.OnComplete(() =>
						{
							SpaPageManager.Instance.togetherParticle.transform.position = tool.currentCollider.transform.position;
							SpaPageManager.Instance.togetherParticle.Play();
							AudioManager.Instance.PlaySoundEffect("UI/shiny");
							tool.currentCollider.gameObject.SetActive(false);
							m_EyeCount++;
							// On the second eye, the tool's return triggers OnTool2Back, which
							// sets STEP_2.
							if (m_EyeCount == 2)
							{
								tool.drager.OnTweenOverAction -= OnTool2Back;
								tool.drager.OnTweenOverAction += OnTool2Back;
							}
							tool.drager.BackPosition();
							tool.SetDragEnable(true);
                            tool.enabled = true;
                            BlockLayer.Remove();
                        });
					});
				Destroy(water.gameObject, 1.2f);
			});
	}
	void OnTool2Back(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnTool2Back;
		if (!SpaPageManager.Instance.STEP_2)
		{
			SpaPageManager.Instance.quanpingParticle.Play();
			SpaPageManager.Instance.STEP_2 = true;
			SpaPageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }
	#endregion 清水（需要退红红）

	#region 口袋本
	/// <summary>
	/// Input is unblocked as soon as the popup opens. The tool stays disabled until OnTool4Complete
	/// restores it.
	/// </summary>
	public void OnTool4Hover(CollisionTriggerTool tool)
	{
		BlockLayer.Show("BlockLayer2");
        tool.HideDraggingTip();
		tool.SetDragEnable(false);
		tool.enabled = false;
		m_CurrentTool = tool;
		Transform target = tool.drager.dragTarget;
		
		target.DOMove(tool.currentCollider.transform.position, 0.3f).OnComplete(() =>
        {
            BlockLayer.Remove();
			SpaPageManager.Instance.uiController.ShowNotebookPopup(tool.transform);
        });
	}

	/// <summary>
	/// Uses the tool saved by OnTool4Hover; it is null if that never ran.
	/// </summary>
	public void OnTool4Complete()//笔记
	{
		m_CurrentTool.drager.BackPosition();
		m_CurrentTool.drager.SetDefaultPosition();
		m_CurrentTool.SetDragEnable(true);
		m_CurrentTool.enabled = true;
		StartCoroutine(PlayshakekNotebookAnim());
	}

	/// <summary>
	/// Blocks input for the 4 s animation, then sets STEP_4. The collider is moved to a fixed
	/// position, with z at 0.
	/// </summary>
	public IEnumerator PlayshakekNotebookAnim()
	{
		BlockLayer.Show("BlockLayer2");
		//playfabanimation
		m_Girl2.Find("AnimRoot").GetComponent<Animator>().Play("animation3");
		SpaPageManager.Instance.togetherParticle.Play();
		AudioManager.Instance.PlaySoundEffect("UI/shiny");
		yield return new WaitForSeconds(4f);
		if (!SpaPageManager.Instance.STEP_4)
		{
			SpaPageManager.Instance.quanpingParticle.Play();
			SpaPageManager.Instance.STEP_4 = true;
			SpaPageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
		m_NotebookCollider.position = new Vector3(1.79f, -0.46f);
        BlockLayer.Remove();
	}
	#endregion

	public void OnTool2Complete(ScribbleCleanTool tool)//脸部清理
	{
		tool.enabled = false;
		UGUIDrag drag = tool.drager;
		SpaPageManager.Instance.togetherParticle.Play();
		AudioManager.Instance.PlaySoundEffect("UI/shiny");

		// Each call adds another handler and none removes it. After the first run, the STEP_2
		// check makes the later ones do nothing.
		drag.OnTweenOverAction += obj =>
		{
			if (!SpaPageManager.Instance.STEP_2)
			{
				SpaPageManager.Instance.quanpingParticle.Play();
				SpaPageManager.Instance.STEP_2 = true;
				SpaPageManager.Instance.CheckLevelComplete();
                AudioManager.Instance.PlaySoundEffect("UI/magic");
            }
        };
	}

	/// <summary>
	/// Hooks OnTool5Back for the tool's return. It fades the four dirt sprites out and the freckles
	/// in over 0.5 s. The null checks let either transform be left unassigned.
	/// </summary>
	public void OnTool5Complete(FoamTool tool)//脸部护肤
	{
		tool.drager.OnTweenOverAction -= OnTool5Back;
		tool.drager.OnTweenOverAction += OnTool5Back;
		m_Tool5Com = true;
		if (m_FaceDiry)
		{
            m_FaceDiry.Find("Dirty1").GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
			m_FaceDiry.Find("Dirty2").GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
			m_FaceDiry.Find("Dirty3").GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
			m_FaceDiry.Find("Dirty4").GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
		}
		if (m_Freckle)
		{
			m_Freckle.GetComponent<SpriteRenderer>().DOFade(1.0f, 0.5f);
		}
		SpaPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.71f, 1.7f, 0);
		SpaPageManager.Instance.quanpingsmallParticle.Play();
		AudioManager.Instance.PlaySoundEffect("UI/shiny");
	}

	/// <summary>
	/// On return, it activates the sibling Tool6 under the same parent, hides the foam tool and
	/// points a hand tip at Tool6.
	/// </summary>
	void OnTool5Back(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnTool5Back;
		GameObject tool6 = drager.transform.parent.Find("Tool6").gameObject;
		tool6.SetActive(true);
		drager.gameObject.SetActive(false);
		SpaPageManager.Instance.uiController.ShowHandTip(tool6.transform.position, new Vector3(0.68f, 0.89f, 0f), 2f);
	}

	/// <summary>
	/// STEP_2 is set only after the foam step. The foam tool's status is reset either way.
	/// </summary>
	public void CheckTool6Complete()
	{
		if (m_Tool5Com)
		{
			if (!SpaPageManager.Instance.STEP_2)
			{
				SpaPageManager.Instance.quanpingParticle.Play();
				SpaPageManager.Instance.STEP_2 = true;
				SpaPageManager.Instance.CheckLevelComplete();
                AudioManager.Instance.PlaySoundEffect("UI/magic");
            }
        }
		foamTool.ResetStatus();
	}

	/// <summary>
	/// Completes through OnTool6Back on the tool's return, which then calls CheckTool6Complete.
	/// </summary>
	public void OnTool6Complete(FoamCleanTool tool)
	{
		SpaPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.71f, 1.7f, 0);
		SpaPageManager.Instance.quanpingsmallParticle.Play();
		AudioManager.Instance.PlaySoundEffect("UI/shiny");
		tool.drager.OnTweenOverAction -= OnTool6Back;
		tool.drager.OnTweenOverAction += OnTool6Back;
	}

	void OnTool6Back(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnTool6Back;
		CheckTool6Complete();
	}

	//规定默认情况下扫把两个绳头是盘着的，如果有需要可以用tool.currentCollider.transform.GetChild(0).gameObject 赋值一个Obj脚本控制绳头隐藏或显示
	public void OnTool1StartDrag(UGUIDrag drag)
	{
		drag.dragTarget.transform.GetComponentInChildren<ParticleSystem>().Play();
		ShowRope();
	}

	public void OnTool1EndDrag(UGUIDrag drag)
	{
		// The handler is added without first being removed. OnTool1Back removes itself when it
		// runs.
		drag.OnTweenOverAction += OnTool1Back;
		drag.dragTarget.transform.GetComponentInChildren<ParticleSystem>().Stop();
	}

	public void OnTool1Drag(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
	{
	}

	public void ShowRope()
	{
	}

	public void HideRope()
	{
	}

	public void OnTool1Back(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnTool1Back;
		HideRope();
	}


	/// <summary>
	/// One-shot handler hooked by OnHoverBlood. SchoolBagComplete sets the same STEP_5 flag.
	/// </summary>
	private void OnTool5SuccessBack(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnTool5SuccessBack;
		if (!SpaPageManager.Instance.STEP_5)
		{
			SpaPageManager.Instance.quanpingParticle.Play();
			SpaPageManager.Instance.STEP_5 = true;
			SpaPageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }

	/// <summary>
	/// Shows the closed bag that Init hid and completes STEP_5 if it is not yet set.
	/// </summary>
	public void SchoolBagComplete()
	{
		m_Schoolbag.gameObject.SetActive(true);
		if (!SpaPageManager.Instance.STEP_5)
		{
			SpaPageManager.Instance.STEP_5 = true;
			SpaPageManager.Instance.quanpingParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
			SpaPageManager.Instance.CheckLevelComplete();
		}
	}
}
