namespace AudienceNetwork
{
  /// <summary>
  /// Separates full native ads from native banners; NativeAd is 0 and so the default value.
  /// </summary>
  internal enum NativeAdType
  {
    NativeAd,
    NativeBannerAd
  }

  /**
  * Native ad Callbacks handled by the application.
  */

  public delegate void FBNativeAdBridgeCallback();
  public delegate void FBNativeAdBridgeErrorCallback(string error);

  /**
  * Native ad callbacks coming from the external libraries.
  */

  internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
  internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId,string error);

}
