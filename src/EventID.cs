/// <summary>
/// Event names used by the game code; each equals the EventCode of the same event.
/// </summary>
public static class EventID
{
    public const int GAME_PHASE = EventCode.UPDATE_LEVEL_PHASE;
    public const int PLAY_READY_ANIM = 1002;
    public const int GAME_CHANGE_LEVEL = EventCode.NOTIFY_CHANGE_LEVEL;
    public const int GAME_CLEAR_LEVEL_DATA = EventCode.CLEAR_LEVEL_DATA;
    public const int GAMEPLAY_ONE_BALL_LEFT = EventCode.NOTIFY_ONLY_ONE_BULLET;
    public const int GAMEPLAY_SHOOTTING = EventCode.NOTIFY_SHAKE_SCREEN;
    public const int MOBLIE_VIBRATE = EventCode.NOTIFY_MOBILE_SHAKE;
    public const int OPEN_LVLSUCESS_UI = EventCode.NOTIFY_LEVEL_SUCCESS;
    public const int OPEN_LVLFAILED_UI = EventCode.NOTIFY_LEVEL_FAILDE;
}
