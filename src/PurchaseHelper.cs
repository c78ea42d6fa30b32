/*
 * Supplies the built-in product catalog and maps catalog type names to Unity IAP product types.
 * updatePurchase takes the store's product collection after initialization, logs each product's
 * metadata, and compares each product id against the catalog entries.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class PurchaseHelper {

    
    /// <summary>
    /// Builds a new list on every call, so callers never share entries; the order is no_ads_01 then
    /// no_ads_02.
    /// </summary>
    public static List<IAPItem> getIapItems() {
        
        IAPItem item_00 = new IAPItem();
        item_00.productID = "no_ads_01";
        item_00.itemType = "NoAds";
        item_00.price = "$2.99";
        item_00.productType = "NonConsumable";
        item_00.value = 1;
        
        IAPItem item_01 = new IAPItem();
        item_01.productID = "no_ads_02";
        item_01.itemType = "NoAds";
        item_01.price = "$0.99";
        item_01.productType = "NonConsumable";
        item_01.value = 1;
        
        List<IAPItem> list = new List<IAPItem>();
        list.Add(item_00);
        list.Add(item_01);
 
        return list;
    }


    public static void updatePurchase(ProductCollection collection) {
        // Every product is logged by id; one with null metadata is skipped after that.
        foreach (var product in collection.all) {
            UnityEngine.Debug.Log("id:" + product.definition.id);
            if (product.metadata != null) {
                UnityEngine.Debug.Log("localizedPrice:" + product.metadata.localizedPrice);
                UnityEngine.Debug.Log("localizedTitle:" + product.metadata.localizedTitle);
                UnityEngine.Debug.Log("localizedDescription:" + product.metadata.localizedDescription);
                UnityEngine.Debug.Log("localizedPriceString:" + product.metadata.localizedPriceString);
                UnityEngine.Debug.Log("availableToPurchase:" + product.availableToPurchase);
                string price = product.metadata.localizedPriceString;
                // getIapItems runs once per product, so each pass compares against a freshly built
                // list; the id match is exact and case-sensitive.
                foreach (var iapItem in getIapItems()) {
                    if (iapItem.productID.Equals(product.definition.id)) {
                        // Sets the localized price on the matching entry of the list built for
                        // this pass.
                        iapItem.price = price;
                    }
                }
            }
        }
    }


    /// <summary>
    /// A null or unknown name falls back to Consumable; for example "nonconsumable" in lowercase
    /// also yields Consumable, because the case labels are case-sensitive.
    /// </summary>
    public static ProductType convertProductType(string type) {
        switch (type) {
            case "Consumable":
                return ProductType.Consumable;
            case "NonConsumable":
                return ProductType.NonConsumable;
            case "Subscription":
                return ProductType.Subscription;
            default:
                return ProductType.Consumable;
        }
    }

    public static string RESTORE = "restore";

}
