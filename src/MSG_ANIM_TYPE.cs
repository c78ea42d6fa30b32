/// <summary>
/// Message animations; STAY keeps the message and only fades its colour.
/// </summary>
public enum MSG_ANIM_TYPE
{
    NONE,
    POP,
    FLOW,
    FADE_OUT,
    STAY // 不消失，只是逐渐退去色板
}
