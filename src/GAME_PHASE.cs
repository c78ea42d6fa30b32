/// <summary>
/// Level phases: none, then start, run and end.
/// </summary>
public enum GAME_PHASE
{
    NONE,
    ON_START,
    ON_RUN,
    ON_END,
}
