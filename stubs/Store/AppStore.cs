// Stand-in for the app store (billing service): nothing is ever paid here, every purchase answers "not paid".
using System;
using System.Collections.Generic;

public static class AppStore
{
    static readonly HashSet<string> s_Purchased = new HashSet<string>();

    // Raised with the product id when a purchase is reported.
    public static event Action<string> OnPurchased;

    public static bool IsPurchased(string productId)
    {
        return s_Purchased.Contains(productId);
    }

    // Whether the purchase was paid: never, here.
    public static bool Purchase(string productId)
    {
        return false;
    }

    // The only way a product becomes purchased; for tests.
    public static void SetPurchasedForTest(string productId)
    {
        s_Purchased.Add(productId);
        if (OnPurchased != null)
        {
            OnPurchased(productId);
        }
    }

    // Forgets purchases and OnPurchased listeners.
    public static void Reset()
    {
        s_Purchased.Clear();
        OnPurchased = null;
    }
}
