namespace AudienceNetwork
{
  /**
  * AdView Callbacks handled by the application.
  */

  public delegate void FBAdViewBridgeCallback();
  /// <summary>
  /// Application callbacks take no ad id, while the external ones below add a uniqueId.
  /// </summary>
  public delegate void FBAdViewBridgeErrorCallback(string error);

  /**
  * AdView callbacks coming from the external libraries.
  */

  internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
  internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId,string error);

}
