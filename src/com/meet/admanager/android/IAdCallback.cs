/*
 * Callbacks for an Android ad manager's lifecycle: start, loaded, close, rewarded and error. Each
 * callback receives the Java ad wrapper object. The error callback takes its placement as an
 * AndroidJavaObject instead of a string, along with a message.
 */
using UnityEngine;

namespace com.meet.admanager.android
{
    public interface IAdCallback
    {
        void onAdStart(AndroidJavaObject adWrapper, string placementId);
        void onAdLoaded(AndroidJavaObject adWrapper, string placementId);
        void onAdClose(AndroidJavaObject adWrapper, string placementId);
        void onAdRewarded(AndroidJavaObject adWrapper, string placementId);
        void onAdError(AndroidJavaObject adWrapper, AndroidJavaObject placementId, string message);
    }
}
