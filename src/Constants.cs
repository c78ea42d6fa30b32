/// <summary>
/// Compile-time values shared across the game: layer limits, resource folder paths, circle
/// geometry, timer intervals, PlayerPrefs keys, ad timing and interface text. Because these are
/// const, callers build them into their own code, so a change only takes effect once those callers
/// are recompiled.
/// </summary>
public static class Constants
{
    public const int MAX_LAYER_COUNT = 10;
    /// <summary>
    /// MAX_ENABLE_LAYER is 10 - 2 = 8, while MAX_ENABLE_LAYER_FIRST allows the full 10.
    /// </summary>
    public const int MAX_ENABLE_LAYER = MAX_LAYER_COUNT - 2;
    public const int MAX_ENABLE_LAYER_FIRST = MAX_LAYER_COUNT;

    public const float SCALE_CYLINDER_COUNT = 1.2f;

    public const int LEVEL_SUCCESS_LIFT_COUNT = 20;

    /// <summary>
    /// Each path ends in a slash so that an asset name can be appended directly, as in
    /// "Prefabs/UI/" + name.
    /// </summary>
    public const string PATH_PREFABS_GAME = "Prefabs/Game/";
    public const string PATH_PREFABS_ENV = "Prefabs/Nature/";
    public const string PATH_PREFABS_UI = "Prefabs/UI/";

    public const string PATH_MATERIALS = "Materials/";

    public const string PATH_IMAGE_SPRITE = "Sprites/";

    //////////////////// 数据   ////////////////////
    public const float PI = 3.14f;

    public const int ANGLE_OF_CIRCLE = 360; // 角度

    public const int ANGLE_OF_HALF_CIRCLE = ANGLE_OF_CIRCLE / 2; // 角度

    /// <summary>
    /// 360 / 24 gives 15 cylinders in each circle.
    /// </summary>
    public const int CYLINDER_COUNT_PER_CIRCLE = ANGLE_OF_CIRCLE / 24; // 每圈杯子数量

    /// <summary>
    /// The float cast makes the division non-integer: 360 / 15f = 24 degrees per cylinder, and half
    /// of that is 12.
    /// </summary>
    public const float CYLINDER_STEP_ANGLE_IN_CIRCLE = ANGLE_OF_CIRCLE / (float)CYLINDER_COUNT_PER_CIRCLE; // 每个杯子转的百分比

    public const float HALF_CYLINDER_STEP_ANGLE_IN_CIRCLE = CYLINDER_STEP_ANGLE_IN_CIRCLE / 2f; // 每个杯子转的百分比

    public const float CIRCLE_RADIUS = 2.4f; // 圆圈半径
    public const float CYLINDER_ORIGIN_Y = 2.6f; // 第一圈杯子到中心原点的距离

    //////////////////// 定时器   ////////////////////

    public const float CHECK_TOP_ROW_INTERVAL_SECOND = 0.5f; // 查看是否允许切换颜色 的时间间隔

    /// <summary>
    /// Unlocking ticks every 0.2 seconds, and locking ticks far faster, every 0.03 seconds.
    /// </summary>
    public const float UNLOCK_INTERVAL_SECOND = 0.2f; // 解锁倒计时 的时间间隔
    public const float LOCK_INTERVAL_SECOND = 0.03f; // 锁定 的时间间隔

    //////////////////// 其它   ////////////////////
    public const float CHECK_GAME_PROGRESS = 1; // 检查游戏进度的时间间隔
    public const float CHECK_MISSING_CYLINDRE = 0.5f; // 检查顶部杯子是否有缺失
    public const float CHECK_MISSINF_ITEM_DIS_LIMIT = 1.6f; // 检查顶部杯子是否有缺失距离极限，大于该距离表示有缺失，为了照顾期间慢速移动杯子带来的误差
    public const int EXTRA_MOVES_ON_END = 3; // 游戏成功后额外增加的提升道具数量

    ////////////////////PlayerPrefs ////////////////////
    public const string SDKEY_IS_OPEN_SHAKE = "keyIsOpenShake";
    /// <summary>
    /// These strings name saved PlayerPrefs entries, so renaming one stops previously stored values
    /// from being read.
    /// </summary>
    public const string SDKEY_IS_OPEN_BLINDNESS = "keyIsOpenBlindness"; // 无障碍
    public const string SDKEY_IS_PURCHASE_IN_APP = "keyIsPurchaseInApp"; // 内购
    public const string SDKEY_GAME_LEVEL_RECORD = "keyGameLevelRecord"; // 游戏记录
    public const string SDKEY_LEVEL_FAILD_PERCENT_RECORD = "keyLevelFailedPercentRecord"; // 失败上传
    public const string SDKEY_OPEN_COUNT = "keyLoginCount"; // 登陆次数
    public const string SDKEY_DEVICE_ID = "keyDeviceID"; // 唯一ID


    /////////// 广告 ///////////

    public const int FB_BANNER_TIME_INTERVEL = 60; // banner 间隔刷新时间
    /// <summary>
    /// Both ad intervals are 60, in seconds by their comments.
    /// </summary>
    public const int FB_ADS_PLAY_INTERVEL = 60; // 广告间隔时间


    /// <summary>
    /// Prefix placed in front of log messages.
    /// </summary>
    public const string UNITY_LOG_TAG = "Unity Log ==>  ";

    public const int PURCHASE_WAIT_TIME = 10; // 购买等待时间


    /// <summary>
    /// Guide text and ad-failure text are shown to players in English.
    /// </summary>
    public const string TEXT_GUIDE_INFO = "Click a block with the same color of the ball";

    public const string TEXT_ADS_LOAD_FAILD = "The video is not ready, please retry later.";
}
