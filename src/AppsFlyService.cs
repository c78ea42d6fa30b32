/*
 * Singleton service whose Initizlize hands an app ID, then the iOS key constant, to the AppsFlyer
 * SDK.
 */
using UnityEngine;

public class AppsFlyService  : ServiceBase<AppsFlyService>
{
    const string APPSFLYER_KEY_IOS = "YOUR_APPSFLYER_DEV_KEY";
    const string APPSFLYER_APP_ID_IOS = "YOUR_APPSFLYER_APP_ID_IOS";
    public override void Initizlize()
    {
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init(APPSFLYER_KEY_IOS);
    }
}
