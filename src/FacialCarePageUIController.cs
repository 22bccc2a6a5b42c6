using UnityEngine;

/// <summary>
/// Bar and buttons of the facial-care level, the hand tip, and the bean and eyelash popups.
/// </summary>
public class FacialCarePageUIController : LevelUIController
{
    #region 功能

    /// <summary>
    /// The popup hides the given spot once its bean is squeezed.
    /// </summary>
    public void ShowBeanPopup(Transform spot)
    {
        BeanPopup popup = BasePopUp.Show<BeanPopup>("BeanPopup", spot);
        popup.spot = spot;
    }

    public void ShowMakeEyelashPopup(Transform btn)
    {
        BasePopUp.Show<MakeEyelashPopup>("MakeEyelashPopup", btn);
    }

    #endregion
}
