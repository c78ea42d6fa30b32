/*
 * Sends analytics events through the platform service, each with a JSON parameter string. Most
 * events carry only the player's level, which DefaultPrama builds from the stored current level.
 * Purchase results extend that same object with result, time, order id and error fields before it
 * is serialized. The two purchase-result methods also keep the JSON they sent in the shared prama
 * field.
 */
using LitJson;
using UnityEngine;
using XX;

public class BILogService : ServiceBase<BILogService>
{
    /// <summary>
    /// Only the two purchase-result methods write this field; the level, ad and UI events build a
    /// fresh string on every call.
    /// </summary>
    private string prama = "";
    public override void Initizlize()
    {
        base.Initizlize();
    }

    public void LevelStart()
    {        
        APP.PlatformService.BILogEvent("level_start", DefaultPrama());
    }

    public void LevelSuccess()
    {
        APP.PlatformService.BILogEvent("level_clear", DefaultPrama());
    }

    public void LevelFailed()
    {
        APP.PlatformService.BILogEvent("level_failed", DefaultPrama());
    }

    public void AdsExtraMovesClick()
    {
        APP.PlatformService.BILogEvent("3more_moves_start", DefaultPrama());
    }
    public void AdsExtraMovesSuccess()
    {
        APP.PlatformService.BILogEvent("3more_moves_success", DefaultPrama());
    }

    public void AdsInterstitialShow()
    {
        APP.PlatformService.BILogEvent("interstitial_show", DefaultPrama());
    }


    public void AdsInterstitialFailed()
    {
        APP.PlatformService.BILogEvent("interstitial_failed", DefaultPrama());
    }


    public void UISalesShow()
    {
        APP.PlatformService.BILogEvent("sales_show", DefaultPrama());
    }

    public void UISalesClick()
    {
        APP.PlatformService.BILogEvent("sales_click", DefaultPrama());
    }

    public void UIBtnNoAdsClick()
    {
        APP.PlatformService.BILogEvent("no_ads_click", DefaultPrama());
    }


    // 购买结果
    public void UIPurchaseResult(bool result, string purchaseTime, string orderID, string errorCode = "", string errorDesc = "")
    {
        // Both purchase methods share PurchaseResultToString and differ only in the event name
        // they send.
        prama = PurchaseResultToString(result, purchaseTime, orderID, errorCode, errorDesc);
        APP.PlatformService.BILogEvent("sales_result", prama);
    }

    public void UINoAdsPurchaseResult(bool result, string purchaseTime, string orderID, string errorCode = "", string errorDesc = "")
    {
        prama = PurchaseResultToString(result, purchaseTime, orderID, errorCode, errorDesc);
        APP.PlatformService.BILogEvent("no_ads_result",prama);
    }

    /// <summary>
    /// Builds {"level": n}, where n is one more than the stored current level, so a stored 0 is
    /// sent as 1. The level is read at call time: BattleService logs LevelSuccess before it
    /// increments the level, so a success event reports the level just cleared.
    /// </summary>
    private string DefaultPrama()
    {
        JsonData data = new JsonData()
        {
            ["level"] = APP.GameData.GetCurGameLevel() + 1
        };
        return JsonMapper.ToJson(data);
    }

    string PurchaseResultToString(bool result, string purchaseTime, string orderID, string errorCode = "", string errorDesc = "")
    {
        // Parses the default JSON back into an object so that the purchase fields sit alongside
        // "level".
        JsonData data = JsonMapper.ToObject(DefaultPrama());
        
        // bool.ToString gives "True" or "False", so the result is sent as a string, not as a JSON
        // boolean.
        data["result"] = result.ToString();
        data["purchase_time"] = purchaseTime;
        data["orderid"] = orderID;
        // The error arguments default to empty strings, so success events still carry these keys
        // with empty values.
        data["err_code"] = errorCode;
        data["err"] = errorDesc;

        return JsonMapper.ToJson(data);
    }


    
}
