namespace AudienceNetwork
{
  /**
   * Rewarded video Callbacks handled by the application.
  */

  public delegate void FBRewardedVideoAdBridgeCallback();
  /// <summary>
  /// Application callbacks carry no id, while the external pair below takes the uniqueId first.
  /// </summary>
  public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

  /**
  * Rewarded video callbacks coming from the external libraries.
  */
  internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
  internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId,string error);

}
