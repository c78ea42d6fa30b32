/// <summary>
/// Purchase categories, normal or special, with NORMAL as the default.
/// </summary>
public enum PURCHASE_TYPE
{
    NORMAL,
    SPECIAL,
}
