/// <summary>
/// NONE is 0 and the default; the other members follow in declared order.
/// </summary>
public enum MOBLIE_VIBRATE_TYPE
{
    NONE,
    ELIMINATE, // 消除落地反弹
    LOCK, // 锁定震动
    UNLOCK, // 解锁震动
    FAILED, // 失败震动
    BOUNCE, // 障碍物弹
}
