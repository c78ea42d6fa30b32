/*
 * Serializable record of one in-app product: id, store type, value and display price.
 */
using System;


[Serializable]
public class IAPItem {
    public string productID;
    public string productType;
    public int value;
    public string price;
    public string itemType;
}
