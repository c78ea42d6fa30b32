/// <summary>
/// Purchase outcomes, including PURCHASING for a purchase still in progress.
/// </summary>
public enum PURCHASE_RESULT
{
    SUCCESS,
    FAILED,
    PURCHASING,
}
