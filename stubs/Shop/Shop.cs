// Stand-in for the in-app purchase service: it answers unpaid; only Paid, which a test calls, reports a purchase.
using System;

public static class Shop
{
    public static event Action<ShopItem> onBuySuccess;

    public static void Paid(ShopItem item)
    {
        if (onBuySuccess != null) onBuySuccess(item);
    }
}

public class ShopItem
{
    public string id;
    public string name;
    public int buyCount;
    public int maxCount;
    public int CurrentCount;
}
