/// <summary>
/// Gives the mobile-shake event code an enum name, equal to EventID.MOBLIE_VIBRATE.
/// </summary>
public enum GameEvent
{
    MOBILE_VIBRATE = EventCode.NOTIFY_MOBILE_SHAKE,
}
