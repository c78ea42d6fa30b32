using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;


/// <summary>
/// The controller and extension provider are static, so every Purchaser shares one store
/// connection.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    List<IAPItem> iapItems;
    public static Purchaser instance;

    /// <summary>
    /// The most recent Awake wins, and instance points to that Purchaser.
    /// </summary>
    void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    void Start() {
        this.InitializePurchasing();
    }

    /// <summary>
    /// The guard only sees a completed initialization, not one still waiting for its callback.
    /// </summary>
    public void InitializePurchasing() {
        if (IsInitialized()) {
            return;
        }
        UnityEngine.Debug.Log("InitializePurchasing");
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        // Kept for ProcessPurchase, which looks purchased IDs up in this list.
        iapItems = PurchaseHelper.getIapItems();
        foreach (var iapItem in iapItems) {
            builder.AddProduct(iapItem.productID, PurchaseHelper.convertProductType(iapItem.productType));
        }
        
        // Asynchronous; the outcome arrives in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both handles are assigned together in OnInitialized, so either one being null means the
    /// store is not ready.
    /// </summary>
    public bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductID(string productId) {
        if (IsInitialized()) {
            UnityEngine.Debug.Log(" prividex BuyProduct: " + productId);
            // WithID gives null for IDs that were not registered in InitializePurchasing.
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase) {
                UnityEngine.Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The result comes back later through ProcessPurchase or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else {
                UnityEngine.Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else {
            UnityEngine.Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases() {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized()) {
            UnityEngine.Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {

            // ... begin restoring purchases
            UnityEngine.Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                UnityEngine.Debug.Log("RestorePurchases continuing: " + result + ". " +
                    "If no further messages, no purchases available to restore.");
                // The platform service receives the outcome as the text "true" or "false", not as
                // a bool.
                if (result) {
                    APP.PlatformService.OnRestore("true");
                } else {
                    APP.PlatformService.OnRestore("false");
                }
            });
        }
        // Otherwise ...
        else {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            UnityEngine.Debug.Log("RestorePurchases FAIL. Not supported on this platform. " +
                "Current = " + Application.platform);
        }
    }


    // IStoreListener
    // IStoreListener 的这两个方法根据 Unity Purchasing 初始化的结果来调用
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Purchasing has succeed initializing

        // Overall Purchasing system, configured with products for this application.
        UnityEngine.Debug.Log("OnInitialized: PASS");
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Runs after both handles are stored, so the products collection is available.
        PurchaseHelper.updatePurchase(m_StoreController.products);
    }


    public void OnInitializeFailed(InitializationFailureReason error) {
        // Purchasing set-up has failed
        UnityEngine.Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    // 如果通过此方法的 Unity Purchasing 确认购买，则会调用 IStoreListener.ProcessPurchase。
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        UnityEngine.Debug.Log("receipt:" + args.purchasedProduct.receipt);
        // The receipt is parsed one layer at a time: the outer receipt, then its Payload string,
        // then the json string inside that, then purchaseToken. If a key is missing at any layer,
        // the token stays empty.
        var receiptJsonData = JsonMapper.ToObject(args.purchasedProduct.receipt);
        var purchaseToken = "";
        if (receiptJsonData.ContainsKey("Payload")) {
            var payload = (string) receiptJsonData["Payload"];
            UnityEngine.Debug.Log("has payload:" + payload);
            receiptJsonData = JsonMapper.ToObject(payload);
            if (receiptJsonData.ContainsKey("json")) {
                string json = (string) receiptJsonData["json"];
                UnityEngine.Debug.Log("has json:" + json);
                receiptJsonData = JsonMapper.ToObject(json);
                if (receiptJsonData.ContainsKey("purchaseToken")) {
                    purchaseToken = (string) receiptJsonData["purchaseToken"];
                    UnityEngine.Debug.Log("has purchaseToken:" + purchaseToken);
                }
            }
        }

        UnityEngine.Debug.Log("purchaseToken:" + purchaseToken);

        // IDs are compared with an exact ordinal match. If several items shared an ID, the last
        // one would be used. If none matches, nothing is reported to the platform service.
        IAPItem iap = null;
        foreach (var item in iapItems) {
            if (string.Equals(args.purchasedProduct.definition.id, item.productID, System.StringComparison.Ordinal)) {
                UnityEngine.Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                iap = item;
            }
        }

        if (iap != null) {
            purchaseItemSuccess(iap, iap.productID, args.purchasedProduct.transactionID);
        }

        // Complete tells Unity IAP the purchase is finished, whether or not an item matched, so
        // the store does not redeliver it.
        return PurchaseProcessingResult.Complete;
    }

    //在Unity IAP ProcessPurchase的时候判断一次商品是否有效，如果无效就会触发。
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        var id = "";
        var orderId = "";
        // If reading the product throws, id and orderId stay empty and the failure is still
        // reported.
        try {
            id = product.definition.storeSpecificId;
            orderId = product.transactionID;
            UnityEngine.Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        } catch (System.Exception) {
        }
        // Uses the same fields as a success report, with result set to "false".
        JsonData result = new JsonData();
        result["productId"] = id;
        result["transactionId"] = orderId;
        result["result"] = "false";
        UnityEngine.Debug.Log("OnPurchaseFailed param: " + result.ToJson());
        APP.PlatformService.OnPay(result.ToJson());
    }


    public void updatePurchaseing() {
    }

    /// <summary>
    /// Reports to the platform service as JSON with productId, transactionId and result "true".
    /// </summary>
    static void purchaseItemSuccess(IAPItem item, string productId, string transactionId) {
        UnityEngine.Debug.Log(" TransactionListener ProcessPurchase: " +
                              item.productID);
        var purchaseParam = new JsonData();
        purchaseParam["productId"] = productId;
        purchaseParam["transactionId"] = transactionId;
        purchaseParam["result"] = "true";
        UnityEngine.Debug.Log("OnPurchaseFailed param: " + purchaseParam.ToJson());
        UnityEngine.Debug.Log("purchaseItemSuccess param: " + purchaseParam.ToJson());
        APP.PlatformService.OnPay(purchaseParam.ToJson());
    }
}
