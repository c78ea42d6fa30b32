namespace AudienceNetwork
{
  /**
   * Interstitial ad Callbacks handled by the application.
  */

  public delegate void FBInterstitialAdBridgeCallback();
  /// <summary>
  /// Error callbacks pass the error as a string; the external variant also passes the uniqueId
  /// first.
  /// </summary>
  public delegate void FBInterstitialAdBridgeErrorCallback(string error);

  /**
  * Interstitial ad callbacks coming from the external libraries.
  */
  internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
  internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId,string error);

}
