using UnityEngine;

/// <summary>
/// The store popup. Buying asks the app store; a reported purchase unlocks the page and the open
/// popups, and closes this one.
/// </summary>
public class IapPopUp : BasePopUp
{
    public enum IapShopType
    {
        None,
        Full_Level
    }

    public static IapPopUp Show()
    {
        return Show<IapPopUp>("IapPopUp");
    }

    public void Buy()
    {
        // The purchase, if any, is reported through AppStore.OnPurchased.
        AppStore.Purchase(IapShopType.Full_Level.ToString());
    }

    protected override void OnUnlockContents()
    {
        base.OnUnlockContents();
        Close();
    }
}
