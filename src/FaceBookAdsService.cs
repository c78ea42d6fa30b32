/*
 * Drives the Android ad manager. Init is skipped for players who bought the in-app purchase;
 * otherwise it starts the SDK, registers a callback proxy that only logs, and starts a banner
 * loop. Load methods store whatever wrapper the manager returns and record whether it was
 * non-null. Show methods check that flag and canShow first. All formats share the one adWrapper
 * field, so each load or banner attempt replaces the wrapper the others use.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using AudienceNetwork;

public class FaceBookAdsService : ServiceBase<FaceBookAdsService>
{
    private InterstitialAd interstitialAd;
    private bool didCloseInterstitial;
    public bool didLoadInterstisial;

    private RewardedVideoAd rewardedVideoAd;
    private bool didCloseRewardedVideo;
    public bool didLoadRewardedViedo;

    private AdView bannerAd;

    private AndroidJavaObject adWrapper;

    public override void Initizlize()
    {
        if (APP.GameData.GetIsPurchaseInApp())
        {
            return;
        }

        com.meet.admanager.android.AdSDK.init();
        com.meet.admanager.android.AdManager.addLoadListener(new LoadProxy());
        StartCoroutine(ShowBannerAds());
    }

    public void ShowInterstitialAd()
    {
        if (!didLoadInterstisial)
        {
            return;
        }
        // The flag is cleared before the canShow check, so each load allows one attempt, and a
        // failed show also uses it up.
        didLoadInterstisial = false;
        if (com.meet.admanager.android.AdManager.canShow(adWrapper))
        {
            com.meet.admanager.android.AdManager.showInterstitial(adWrapper);
            APP.BILogService.AdsInterstitialShow();
        }
        else
        {
            APP.BILogService.AdsInterstitialFailed();
        }
    }

    public void ShowRewardedVideo()
    {
        // The rewarded flag is not cleared here; AddExtraMoves requests a new wrapper after the
        // reward.
        if (didLoadRewardedViedo && com.meet.admanager.android.AdManager.canShow(adWrapper))
        {
            com.meet.admanager.android.AdManager.showRewarded(adWrapper);
        }
    }

    public void LoadInterstitialAds()
    {
        adWrapper = com.meet.admanager.android.AdManager.getAdWrapper();
        didLoadInterstisial = adWrapper != null;
    }

    public void LoadRewardedVidoe()
    {
        adWrapper = com.meet.admanager.android.AdManager.getAdWrapper();
        didLoadRewardedViedo = adWrapper != null;
    }

    /// <summary>
    /// Called from GameService's rewarded callback. It passes EXTRA_MOVES_ON_END to
    /// SetCurTotalMoves, dispatches UPDATE_LIFT_BULLET_SHOW and requests the next rewarded ad.
    /// </summary>
    public void AddExtraMoves()
    {
        APP.BILogService.AdsExtraMovesSuccess();
       
        APP.GameData.SetCurTotalMoves(Constants.EXTRA_MOVES_ON_END);
        APP.EventManager.DispatchEvent(EventCode.UPDATE_LIFT_BULLET_SHOW, null);

        APP.FaceBookAdsService.LoadRewardedVidoe();
    }

    #region banner
    private void LoadBannerAd()
    {
        adWrapper = com.meet.admanager.android.AdManager.getAdWrapper();
        if (com.meet.admanager.android.AdManager.canShow(adWrapper))
        {
            com.meet.admanager.android.AdManager.showBanner(adWrapper);
        }
    }

    IEnumerator ShowBannerAds()
    {
        while (true)
        {
           LoadBannerAd();

            // Loops for as long as the coroutine lives, fetching a new wrapper and showing a
            // banner each interval.
            yield return new WaitForSeconds(Constants.FB_BANNER_TIME_INTERVEL);
        }
    }

    /// <summary>
    /// Registered at init; every callback only logs the placement.
    /// </summary>
    class LoadProxy : com.meet.admanager.android.IAdCallback
    {
        public void onAdStart (AndroidJavaObject adWrapper, string placementId)
        {
            Debug.Log ("onAdStart:" + placementId);
        }

        public void onAdLoaded (AndroidJavaObject adWrapper, string placementId)
        {
            Debug.Log ("onAdLoaded:" + placementId);
        }

        public void onAdClose (AndroidJavaObject adWrapper, string placementId)
        {
            Debug.Log ("onAdClose:" + placementId);
        }

        public void onAdRewarded (AndroidJavaObject adWrapper, string placementId)
        {
            Debug.Log ("onAdRewarded:" + placementId);

        }

        public void onAdError (AndroidJavaObject adWrapper, AndroidJavaObject placementId, string message)
        {
            Debug.Log ("onAdError:" + placementId);
        }
    }
    #endregion
}
