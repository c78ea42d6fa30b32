/*
 * Shows a frame-rate readout fed by UPDATE_FPS events, subscribed once in OnInit, plus the device
 * ID from GameData written on each show.
 */
using UnityEngine.UI;

public class UIFPS : UIBase
{
    public Text text;
    public Text textDeviceID;
    
    public override void OnInit()
    {
        APP.EventManager.AddEventListener(EventCode.UPDATE_FPS, this);
    }

    public override void OnHide(bool isDestory = false)
    {
        gameObject.SetActive(false);
    }

    public override void OnShow(params object[] prama)
    {
        // The device ID is refreshed on every show, while the FPS text waits for the next event.
        textDeviceID.text = "Device ID:" + APP.GameData.GetDeviceID();
    }

    public override void OnHandler(int eventCode, object data)
    {
        if (eventCode == EventCode.UPDATE_FPS)
        {
            // UPDATE_FPS carries the FPS value as data and is printed as it arrives.
            text.text = "FPS: "+data;
        }
    }
}
