using UnityEngine;
using System.Collections;

/// <summary>
/// Bars and buttons of the spa level. firstBar1 holds girl 1's tools (the clothes), firstBar2
/// the tools used on girl 2 after the change; the base's firstBar stays empty.
/// </summary>
public class SpaPageUIController : LevelUIController
{
    public RectTransform firstBar1;

    public RectTransform firstBar2;

    protected override void Awake()
    {
        base.Awake();

        this.firstBar1.gameObject.SetActive(false);
        this.firstBar2.gameObject.SetActive(false);
    }

    public override void UnlockLevels()
    {
        UnlockLevels(firstBar1);
        UnlockLevels(firstBar2);
    }

    #region 移动位置

    public IEnumerator ShowUI1()
    {
        return ShowBar(firstBar1);
    }

    // Runs on whichever component starts it; the view starts it too.
    public IEnumerator ShowUI2()
    {
        return ShowBar(firstBar2);
    }

    /// <summary>
    /// The bar slides in, then the top buttons, which HideBtns may have shrunk before the change
    /// of clothes.
    /// </summary>
    IEnumerator ShowBar(RectTransform bar)
    {
        yield return SlideInBar(bar);

        yield return new WaitForSeconds(0.25f);

        btnStore.localScale = Vector3.one;
        btnHome.localScale = Vector3.one;
        btnMoregame.localScale = Vector3.one;
        btnProgress.localScale = Vector3.one;

        SlideInBtns();
    }

    public void HideFirstBar1()
    {
        HideBar(firstBar1);
    }

    public void HideFirstBar2()
    {
        HideBar(firstBar2);
    }

    #endregion

    #region 功能

    public void ShowSchoolBagPopup(Transform btn)
    {
        BasePopUp.Show<SchoolBagPopup>("SchoolBagPopup", btn);
    }

    public void ShowNotebookPopup(Transform btn)
    {
        BasePopUp.Show<NotebookPopup>("NotebookPopup", btn);
    }

    #endregion
}
