/*
 * Connects the game to analytics and in-app purchases. Logged events are printed and forwarded to
 * the analytics SDK, and Pay and Restore go through the Purchaser singleton. OnPay, OnRestore,
 * OnNetError and GetDeviceID take results back. Pay and Restore show the UIWaiting screen, and
 * OnPay, OnRestore and OnNetError hide it. A successful payment or restore sets the purchased flag
 * in GameData, which FaceBookAdsService checks to skip ad setup.
 */
using UnityEngine;
using LitJson;
using System.Linq;
using System;

public class PlatformService : ServiceBase<PlatformService>
{
	private const string FUNC_NAME_LOG_EVENT = "LogEvent";
	private const string FUNC_NAME_PAY = "Pay";
	private const string FUNC_NAME_RESTORE = "Restore";
	private const char SEPARATOR_PRAMA = '?';
	private const char SEPARATOR_PROPERTY = '=';

    private void bridage_calloc (string functionName, string values)
    {
        Debug.Log ("Unity Log ==>  " + functionName + " ===> " + values);

        Amplitude.Instance.logEvent(functionName, values);
    }

    private void bridage_init ()
    {
       AmplitudeTracker.instance.init();
    }

    public override void Initizlize ()
	{
        base.Initizlize();
        bridage_init();
    }

	public void BILogEvent (string BICode, string value)
	{
		bridage_calloc (BICode, value);
	}

	public void Pay (int payIndex)
	{
        Debug.Log("Unity Log ==>   发起支付 ");
        APP.UIManager.ShowUI("UIWaiting");
        Debug.Log(" Pay payIndex: " + payIndex);

        // If purchasing is not ready, initialization is started and the request ends at once as an
        // error, so the player has to try again.
        if (!Purchaser.instance.IsInitialized())
        {
            //初始化
            Purchaser.instance.InitializePurchasing();
            OnNetError("");
            return;
        }

        var list = PurchaseHelper.getIapItems();
        // The index must fall inside the item list: with 2 items, only 0 and 1 buy. Anything else
        // closes the waiting screen through OnNetError.
        if (payIndex >= 0 && list.Count > payIndex)
        {
            var item = list.ToArray()[payIndex];
            Purchaser.instance.BuyProductID(item.productID);
        }
        else
        {
            OnNetError("");
        }
    }

	public void Restore ()
	{
        Debug.Log("Unity Log ==>   发起恢复 ");
        APP.UIManager.ShowUI("UIWaiting");
        Purchaser.instance.RestorePurchases(); //只支持IOS
    }

	public void CallOCFunction (string funcName)
	{
		bridage_calloc (funcName, "");
	}

	public void OnRestore (string prama)
	{
        Debug.Log("Unity Log ==>   响应恢复 ");
        Debug.Log ("Unity Log ==>  " + prama);

        APP.UIManager.HideUI("UIWaiting",true);
        // Only the exact string true counts as a restored purchase.
        if (prama.Equals("true"))
        {
            APP.GameData.SetIsPurchaseInApp(true);
            APP.UIManager.ShowUI("UIMessageTips", "Restore Success", MSG_ANIM_TYPE.FLOW);
        }
        else
        {
            APP.UIManager.ShowUI("UIMessageTips", "Restore Failed", MSG_ANIM_TYPE.FLOW);
        }
	}

	public void OnPay (string prama)
	{
        //支付成功回调 交易成功返回数据 result：true 其他：false 。 
        Debug.Log("Unity Log ==>   响应支付 ");
        Debug.Log ("Unity Log ==>  " + prama);
        APP.UIManager.HideUI("UIWaiting", true);

        JsonData payJsonData = JsonMapper.ToObject(prama); 
        string reason="";
        string productId = "";
        string transactionId = "";
        // Each field stays empty when its value is null or empty. Only a result of exactly true
        // grants the purchase, and the raw payload is logged either way.
        if (payJsonData["result"] != null && !((string)payJsonData["result"]).Equals(string.Empty))
        {
            reason = (string)payJsonData["result"];
        }
        if (payJsonData["productId"] != null && !((string)payJsonData["productId"]).Equals(string.Empty))
        {
            productId = (string)payJsonData["productId"];
        }
        if (payJsonData["transactionId"] != null && !((string)payJsonData["transactionId"]).Equals(string.Empty))
        {
            transactionId = (string)payJsonData["transactionId"];
        }

        if (reason.Equals("true"))
        {
            APP.GameData.SetIsPurchaseInApp(true);
            APP.UIManager.ShowUI("UIMainBtns");
        }
        APP.PlatformService.BILogEvent ("no_ads_result", prama);
	}

	public void OnNetError (string prama)
	{
        APP.UIManager.HideUI("UIWaiting", true);
	}

	public void GetDeviceID (string prama)
	{
		APP.StorageManager.SetString ("keyDeviceID", prama);
	}

	private string GetParseResult (System.Collections.Generic.List<string> list, string key)
	{
		// Returns the entry after the key. A missing key makes IndexOf return -1, so the first
		// entry comes back; a key in last place throws an out-of-range exception.
		int index = list.IndexOf (key);

		return list[index + 1];
	}
}
