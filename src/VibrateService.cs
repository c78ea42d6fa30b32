/*
 * Service that subscribes to the vibrate event in Initizlize and turns each event's type into a
 * haptic pulse. A pulse is skipped when the player setting is off or when less than SHAKE_INTERVAL
 * seconds have passed since the last accepted event.
 */
using UnityEngine;

public class VibrateService : ServiceBase<VibrateService>, IEventHandler
{
    private const float SHAKE_INTERVAL = 0.2f;
    /// <summary>
    /// Starts at 0, so events within the first 0.2 s of game time are dropped.
    /// </summary>
    private float lastShakeTime;

    public override void Initizlize()
    {
        APP.EventManager.AddEventListener((int) GameEvent.MOBILE_VIBRATE, this);
    }

    public void OnHandler(int eventCode, object data)
    {
        if (eventCode == (int)GameEvent.MOBILE_VIBRATE) {
            // The event data must be a boxed MOBLIE_VIBRATE_TYPE; anything else throws
            // InvalidCastException on unboxing.
            OnMobileShakeCallBack((MOBLIE_VIBRATE_TYPE)data);
        }
    }
    
    private void OnMobileShakeCallBack(MOBLIE_VIBRATE_TYPE type) {
        if (!APP.GameData.GetIsOpenMobileShake()) {
            return;
        }
               
        // Events at 1.00 s and 1.15 s: the second is dropped (0.15 < 0.2) and leaves lastShakeTime
        // unchanged, so an event at 1.21 s plays.
        if (Time.time - lastShakeTime < SHAKE_INTERVAL) {
            return;
        }
        lastShakeTime = Time.time;
        // A type with no case still updates the timer but produces no pulse.
        switch (type) {
            case MOBLIE_VIBRATE_TYPE.ELIMINATE:
                VibrationManager.Haptic(VibrationHapticTypes.MediumImpact);
                break;
            case MOBLIE_VIBRATE_TYPE.LOCK:
                VibrationManager.Haptic(VibrationHapticTypes.LightImpact);
                break;
            case MOBLIE_VIBRATE_TYPE.UNLOCK:
                VibrationManager.Haptic(VibrationHapticTypes.MediumImpact);
                break;
            case MOBLIE_VIBRATE_TYPE.FAILED:
                VibrationManager.Haptic(VibrationHapticTypes.Failure);
                break;
            case MOBLIE_VIBRATE_TYPE.BOUNCE:
                VibrationManager.Haptic(VibrationHapticTypes.HeavyImpact);
                break;
        }
    }
}
