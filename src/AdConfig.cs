/*
 * Serializable plain record of four string settings for an ad placement.
 */
using System;

[Serializable]
public class AdConfig {
    public string adSource;
    public string placementId;
    public string appId;
    public string appSignature;
}
