/// <summary>
/// Colour identifiers, with NONE first as the zero default value.
/// </summary>
public enum COLOR_ID
{
    NONE,
    RED,
    YELLOW,
    BLUE,
    GREEN,
    PINK,
    PURPLE,
    DARK,
}
