/*
 * Serializable shop item record: id, type, count, gold amounts, discount, pricing fields and a
 * repeat-purchase flag.
 */
using System;

[Serializable]
public class ItemInfo {
    public string itemId;
    public string itemType;
    public int count;
    public int actualGold;
    public int originalGold;
    public int discount;
    public string purchaseType;
    public string price;
    public string productType;
    public bool repeatPurchasing;
}
