// Stand-in for the maker's cross-promotion service: plain replacement written from the sauce's calls.
using System;

public static class CrossPromo
{
    public static bool shown;

    public static void Show(Action<bool> onShown, Action onFailed)
    {
        shown = true;
        Console.WriteLine("[promo] cross-promo shown");
        if (onShown != null)
        {
            onShown(true);
        }
    }

    public static void Hide()
    {
        shown = false;
        Console.WriteLine("[promo] cross-promo hidden");
    }
}
