// Stand-ins for the outside services the game talks to: sign-in and leaderboards (Social), the store (Unity IAP),
// the Android ad SDK with its Audience Network types, analytics (Amplitude), attribution (AppsFlyer) and haptics.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        bool underage { get; }
    }
}

namespace UnityEngine
{
    // Sign-in answers signed in as a local user; each board keeps its best score in memory.
    public static class Social
    {
        public static readonly Dictionary<string, long> Boards = new Dictionary<string, long>();
        public static ILocalUser localUser { get; } = new LocalUser();

        static Social() => Engine.AddResetHook(Boards.Clear);

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated && (!Boards.TryGetValue(board, out var best) || score > best)) Boards[board] = score;
            // Boards live only in memory here and keep the highest score each. A report while
            // signed out is dropped, and the callback gets false.
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (var board in Boards) Debug.Log("Leaderboard " + board.Key + ": " + localUser.userName + " " + board.Value);
        }

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName => authenticated ? "LocalPlayer" : "";
            public string id => authenticated ? "local-1" : "";
            public bool underage => false;
            /// <summary>
            /// Sign-in here always succeeds at once and inside the call, unlike a real platform,
            /// which answers later and may fail.
            /// </summary>
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }
    }

    public class AndroidJavaObject
    {
        public string className { get; }
        /// <summary>
        /// Constructor arguments are ignored, and no Java object is created.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, ProductUnavailable, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Every product reports the same fixed price of 0.99 here instead of a store price.
        /// </summary>
        public decimal localizedPrice = 0.99m;
        public string localizedPriceString = "$0.99", localizedTitle, localizedDescription;
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Every product is always purchasable here.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithID(string id) => Array.Find(all, p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            var product = new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type } };
            product.metadata.localizedTitle = id;
            products.Add(product);
            return this;
        }
    }

    // The store: answers a frame after Initialize, and a purchase half a second after it starts, unpaid unless a test approves.
    public static class UnityPurchasing
    {
        static bool approve;
        static int orders;

        static UnityPurchasing() => Engine.AddResetHook(() => approve = false);

        // Only a test's own call sets the store to approve purchases.
        public static void SetApprovedForTest(bool approved) => approve = approved;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            Engine.After(Engine.FrameTime, () => listener.OnInitialized(new Store(listener, builder.products.ToArray()), new Store(listener, null)));

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, Product[] all) { this.listener = listener; products = new ProductCollection { all = all }; }

            public void InitiatePurchase(Product product) => Engine.After(0.5f, () =>
            {
                // A purchase is declined unless a test approved it, unlike a real store, which
                // lets the user pay.
                if (!approve) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.transactionID = "order-" + ++orders;
                string json = JsonSerializer.Serialize(new Dictionary<string, string> { ["productId"] = product.definition.id, ["purchaseToken"] = "token-" + orders });
                string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = json, ["signature"] = "" });
                product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { ["Store"] = "GooglePlay", ["TransactionID"] = product.transactionID, ["Payload"] = payload });
                // The result of ProcessPurchase is ignored, so a Pending purchase is never
                // delivered again, unlike Unity IAP, which repeats it on the next initialization.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            });

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            /// <summary>
            /// Restore always reports failure here and restores nothing.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }
    }
}

namespace com.meet.admanager.android
{
    // The ad SDK: one ad wrapper after init; an ad is loaded while the network has one to give (Fill), and loaded again once shown.
    public static class AdSDK
    {
        public static bool Fill = true;
        internal static AndroidJavaObject wrapper;
        internal static bool loaded;

        static AdSDK() => Engine.AddResetHook(() => { wrapper = null; loaded = false; Fill = true; });

        public static void init()
        {
            wrapper = wrapper ?? new AndroidJavaObject("com.meet.admanager.AdWrapper");
            Load();
        }

        internal static void Load()
        {
            loaded = Fill;
            if (loaded) AdManager.Tell("onAdLoaded", wrapper, "default");
        }
    }

    public static class AdManager
    {
        static readonly List<object> listeners = new List<object>();
        public static readonly List<string> Shown = new List<string>();

        static AdManager() => Engine.AddResetHook(() => { listeners.Clear(); Shown.Clear(); });

        // Listeners are the game's IAdCallback implementations, called by their method names.
        public static void addLoadListener(object listener) => listeners.Add(listener);
        public static AndroidJavaObject getAdWrapper() => AdSDK.wrapper;
        public static bool canShow(AndroidJavaObject adWrapper) => adWrapper != null && adWrapper == AdSDK.wrapper && AdSDK.loaded;
        public static void showRewarded(AndroidJavaObject adWrapper) => Show(adWrapper, "rewarded");
        public static void showInterstitial(AndroidJavaObject adWrapper) => Show(adWrapper, "interstitial");
        public static void showBanner(AndroidJavaObject adWrapper) => Show(adWrapper, "banner");

        internal static void Tell(string callback, params object[] args)
        {
            foreach (var l in listeners.ToArray()) l.GetType().GetMethod(callback)?.Invoke(l, args);
        }

        static void Show(AndroidJavaObject adWrapper, string placement)
        {
            if (!canShow(adWrapper)) { Tell("onAdError", adWrapper, null, "no ad loaded"); return; }
            Shown.Add(placement);
            Debug.Log("Ad shown: " + placement);
            Tell("onAdStart", adWrapper, placement);
            if (placement == "rewarded") Tell("onAdRewarded", adWrapper, placement);
            Tell("onAdClose", adWrapper, placement);
            AdSDK.Load();
        }
    }
}

namespace AudienceNetwork
{
    // Audience Network types the game names and no code calls.
    public class InterstitialAd { }
    public class RewardedVideoAd { }
    public class AdView { }
}

namespace AudienceNetwork.Utility
{
    public interface IAdUtilityBridge { }
    public class AdUtilityBridgeAndroid : IAdUtilityBridge { }
}

// Analytics: each event is kept and printed.
public class Amplitude
{
    public static Amplitude Instance { get; } = new Amplitude();
    public readonly List<(string name, string json)> Events = new List<(string, string)>();
    Amplitude() => Engine.AddResetHook(Events.Clear);

    public void logEvent(string name, string json)
    {
        // Events are kept in Events and printed, never sent anywhere.
        Events.Add((name, json));
        Debug.Log("Amplitude event: " + name + " " + json);
    }
}

public class AmplitudeTracker
{
    public static AmplitudeTracker instance { get; } = new AmplitudeTracker();
    public bool started;
    public void init() { started = true; Debug.Log("Amplitude started"); }
}

// Attribution: keeps and prints what it was given.
public static class AppsFlyer
{
    public static string appId, devKey;
    /// <summary>
    /// The app id and key are only stored and printed, and nothing is sent.
    /// </summary>
    public static void setAppID(string id) { appId = id; Debug.Log("AppsFlyer app id: " + id); }
    public static void init(string key) { devKey = key; Debug.Log("AppsFlyer started with key: " + key); }
}

// Haptics: reports support and prints each haptic it plays.
public static class VibrationManager
{
    public static readonly List<string> Played = new List<string>();
    static VibrationManager() => Engine.AddResetHook(Played.Clear);
    public static bool HapticsSupported() => true;
    public static void Haptic(Enum type) { Played.Add(type.ToString()); Debug.Log("Haptic: " + type); }
}
