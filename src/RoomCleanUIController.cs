using UnityEngine;

/// <summary>
/// Bars and buttons of the room-cleaning level. The first bar holds Tool1 to Tool6; Tool5 stays
/// disabled until EnableTool5 and Tool6 stays hidden until ActiveTool(6).
/// </summary>
public class RoomCleanUIController : LevelUIController
{
    public RectTransform m_TTIcons;

    protected override void Awake()
    {
        base.Awake();

        m_TTIcons.gameObject.SetActive(false);

        // The enabled flag works before the tool wakes, so Tool5 can't be dragged until
        // EnableTool5.
        firstBar.Find("Tool5").GetComponent<UGUIDrag>().enabled = false;
        firstBar.Find("Tool6").gameObject.SetActive(false);
    }

    public void UnlockToolsAndDecoras()
    {
        UnlockToolIcons(m_TTIcons);
    }

    #region 工具

    public void EnableTool5()
    {
        firstBar.Find("Tool5").GetComponent<UGUIDrag>().enabled = true;
    }

    public void ActiveTool(int index)
    {
        firstBar.Find("Tool" + index).gameObject.SetActive(true);
    }

    public void DeactiveTool(int index)
    {
        firstBar.Find("Tool" + index).gameObject.SetActive(false);
    }

    #endregion

    #region 移动位置

    public void ShowSecondBarWithTTIcons()
    {
        ShowSecondBar(m_TTIcons);
    }

    // Closing the TT bar completes STEP_4 once.
    protected override void OnSecondBarClosed(Transform icons)
    {
        if (icons == m_TTIcons && !RoomCleanManager.Instance.STEP_4)
        {
            RoomCleanManager.Instance.STEP_4 = true;
            RoomCleanManager.Instance.quanpingParticle.Play();
            RoomCleanManager.Instance.CheckLevelComplete(true);
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }

    #endregion

    #region 功能

    public void ShowTablewarePopup(Transform btn)
    {
        BasePopUp.Show<TablewarePopup>("TablewarePopup", btn);
    }

    #endregion
}
