/*
 * Covers the store, ad, leaderboard and analytics services around the start screen. It checks the
 * no-ads purchase when the store declines it and when it approves it, the restore button on
 * Android, and the exclusive offer on the tenth level. It also checks interstitial and banner
 * timing when the ad network stops filling, sign-in with level reporting, and the level carried on
 * each analytics event.
 */
using System.Linq;
using com.meet.admanager.android;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void TheNoAdsButtonWaitsForTheStoreWhichAnswersUnpaid()
    {
        TestGame.Start();
        // The waiting screen is up right after the click and is gone a second later, once the
        // store has answered.
        Assert.Contains("UIWaiting:", TestGame.Run("wait 2", "click btnNoAds", "screen"));
        string after = TestGame.Run("wait 1", "screen");
        Assert.DoesNotContain("UIWaiting:", after);
        Assert.Contains("[btnNoAds]", after);
        Assert.False(APP.GameData.GetIsPurchaseInApp());
        // Exactly one no_ads_result event is logged, naming the product and reporting false.
        Assert.Contains("\"productId\":\"no_ads_01\"", TestGame.Logged("no_ads_result").Single());
        Assert.Contains("\"result\":\"false\"", TestGame.Logged("no_ads_result").Single());
        Assert.Single(TestGame.Logged("no_ads_click"));
    }

    [Fact]
    public void AnApprovedNoAdsPurchaseIsSavedHidesTheButtonAndStopsAdsFromTheNextStart()
    {
        TestGame.Start();
        // Without this approval the test store answers unpaid, as the test above shows.
        UnityPurchasing.SetApprovedForTest(true);
        string after = TestGame.Run("wait 2", "click btnNoAds", "wait 1", "screen");
        Assert.True(APP.GameData.GetIsPurchaseInApp());
        Assert.DoesNotContain("[btnNoAds]", after);
        Assert.Contains("\"result\":\"true\"", TestGame.Logged("no_ads_result").Single());
        // A restart that keeps saved data reads the purchase back. After 65 seconds, more than a
        // minute, no ad wrapper exists and no ad has shown.
        TestGame.Start(keepSaved: true);
        TestGame.Run("wait 65");
        Assert.Null(AdManager.getAdWrapper());
        Assert.Empty(AdManager.Shown);
    }

    [Fact]
    public void RestoreIsUnsupportedOnAndroidAndTheWaitingScreenClosesAfterTenSeconds()
    {
        TestGame.Start();
        string shown = TestGame.Run("wait 2", "click btnIAP", "screen");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", shown);
        Assert.Contains("UIWaiting:", shown);
        // The waiting screen is still up 9 seconds after the click and gone by 10.5 seconds.
        Assert.Contains("UIWaiting:", TestGame.Run("wait 9", "screen"));
        Assert.DoesNotContain("UIWaiting:", TestGame.Run("wait 1.5", "screen"));
    }

    [Fact]
    public void TheExclusiveOfferShowsEveryTenthLevelUnlessBought()
    {
        // A saved record of 9 makes the current level 10, the level the offer shows on.
        TestGame.Start(saved: () => PlayerPrefs.SetInt(Constants.SDKEY_GAME_LEVEL_RECORD, 9));
        Assert.Contains("UIExclusiveOffer:", TestGame.Run("wait 2", "screen"));
        Assert.Equal("sales_show {\"level\":10}", TestGame.Logged("sales_show").Single());
        // Buying opens the waiting screen and reports one result for the no_ads_02 product.
        string bought = TestGame.Run("click btnBuy", "wait 0.3", "screen");
        Assert.Contains("UIWaiting:", bought);
        Assert.DoesNotContain("UIExclusiveOffer:", TestGame.Run("wait 1", "screen"));
        Assert.Single(TestGame.Logged("sales_click"));
        Assert.Contains("no_ads_02", TestGame.Logged("no_ads_result").Single());

        TestGame.Start(keepSaved: true);
        // Without a purchase, the restart on the same saved level expects the offer again, and a
        // click on imgBGMask has to close it.
        TestGame.Run("wait 2", "click imgBGMask", "wait 1");
        Assert.DoesNotContain("UIExclusiveOffer:", TestGame.Screen());

        // Once the purchase flag is saved, the same tenth level starts without the offer.
        APP.GameData.SetIsPurchaseInApp(true);
        TestGame.Start(keepSaved: true);
        Assert.DoesNotContain("UIExclusiveOffer:", TestGame.Run("wait 2", "screen"));
    }

    [Fact]
    public void AnInterstitialFollowsALevelThatAsksForOneAndABannerShowsEveryMinute()
    {
        // A record of 1 selects level index 1, whose data asks for ads, while index 0 does not.
        TestGame.Start(saved: () => PlayerPrefs.SetInt(Constants.SDKEY_GAME_LEVEL_RECORD, 1));
        TestGame.Play();
        // A banner is already up by the time play starts.
        Assert.Equal(new[] { "banner" }, AdManager.Shown);
        APP.GameData.SetCurTotalMoves(1);
        TestGame.RunOut();
        // Cancelling the offer fails the level, and an interstitial shows within five seconds.
        TestGame.Run("click btnCancel", "wait 5");
        Assert.Equal(new[] { "banner", "interstitial" }, AdManager.Shown);
        Assert.Single(TestGame.Logged("interstitial_show"));

        // The network runs dry: the next banner uses up the loaded ad and the next interstitial cannot show.
        AdSDK.Fill = false;
        TestGame.Run("wait 50");
        Assert.Equal(new[] { "banner", "interstitial", "banner" }, AdManager.Shown);
        TestGame.Play();
        APP.GameData.SetCurTotalMoves(1);
        TestGame.RunOut();
        TestGame.Run("click btnCancel", "wait 5");
        // The next failure logs interstitial_failed for level 2, and the list of shown ads stays
        // at three.
        Assert.Equal(new[] { "interstitial_failed {\"level\":2}" }, TestGame.Logged("interstitial_failed"));
        Assert.Equal(3, AdManager.Shown.Count);
    }

    [Fact]
    public void ThePlayerSignsInAndEachLevelChangeReportsTheLevel()
    {
        // Capture wraps Start so the sign-in lines printed while the scene loads are kept,
        // together with those from the next two seconds.
        string shown = TestGame.Capture(() => TestGame.Start(saved: () => PlayerPrefs.SetInt(Constants.SDKEY_GAME_LEVEL_RECORD, 4))) + TestGame.Run("wait 2");
        Assert.Contains("HandleAuthenicated : isSuccess ===>>>True", shown);
        Assert.Contains("Username:LocalPlayer", shown);
        Assert.Contains("HandleScoreReported : isSuccess ===>>>True", shown);
        // The board gets the saved record, 4, and not the displayed level number, which is 5.
        Assert.Equal(4, Social.Boards["level_toplist"]);
        // The rank button stays hidden after sign-in, but calling ShowRankList directly still
        // prints the board.
        Assert.False(((UIMainBtns)APP.UIManager.GetUIByType("UIMainBtns")).btnRankList.gameObject.activeSelf);
        Assert.Contains("Leaderboard level_toplist: LocalPlayer 4", TestGame.Capture(APP.RankingService.ShowRankList));
    }

    [Fact]
    public void EachAnalyticsEventCarriesItsLevelAndAttributionStarts()
    {
        TestGame.Start(saved: () => PlayerPrefs.SetInt(Constants.SDKEY_GAME_LEVEL_RECORD, 2));
        TestGame.Run("wait 2", "click btnNoAds", "wait 1");
        // A record of 2 makes each event carry level 3. level_start comes before the click event.
        Assert.Equal(new[] { "level_start {\"level\":3}", "no_ads_click {\"level\":3}" }, Amplitude.Instance.Events.Take(2).Select(e => e.name + " " + e.json));
        Assert.True(AmplitudeTracker.instance.started);
        Assert.Equal("YOUR_APP_ID", AppsFlyer.appId);
        Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.devKey);
    }
}
