/// <summary>
/// Integer codes that identify game and ad events. The codes are grouped by range: 1000s for level
/// phase, progress and data, 1100s for display updates, 1200s and 1300s for notifications, 1400s
/// for level outcome and state, and 2000s for ad results. Each value must stay unique so that codes
/// never collide.
/// </summary>
public static class EventCode
{
    public const int UPDATE_LEVEL_PHASE = 1001; // 修改游戏阶段
    public const int UPDATE_LEVEL_PERCENT = 1003; // 修改玩家进度
    public const int UPDATE_PROGRESS_COLOR = 1004; // 修改进度条道具颜色，第一或者最后一个
    public const int NOTIFY_CHANGE_LEVEL = 1005; // 通知回到主页面选择下一关
    public const int CLEAR_LEVEL_DATA = 1006; // 清除关卡所有数据
    public const int UPDATE_LIFT_BULLET_SHOW = 1103; // 更新道具数量
    public const int UPDATE_FPS = 1104; // 更新FPS
    public const int NOTIFY_ONLY_ONE_BULLET = 1201; // YO次数只有一次时，会作出的通知
    public const int NOTIFY_SHAKE_SCREEN = 1301; // 通知震动屏幕
    public const int NOTIFY_MOBILE_SHAKE = 1302; // 击打碰撞时，手机震动
    public const int NOTIFY_LEVEL_SUCCESS = 1401; // 游戏成功
    public const int NOTIFY_LEVEL_FAILDE = 1402; // 游戏失败
    public const int GAME_STATE_CHANGED = 1403; // 游戏状态改变

    /// <summary>
    /// Ad playback results start at 2000, apart from the game events.
    /// </summary>
    public const int ADS_PLAY_FINFSH = 2000; // 播放广告完成
    public const int ADS_PLAY_SKIP = 2001; // 播放广告跳过
    public const int ADS_PLAY_FAILD = 2002; // 播放广告失败
}
