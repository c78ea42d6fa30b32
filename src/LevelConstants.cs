/// <summary>
/// Element and attribute names used to look up level data. These include level keys, row and column
/// counts, colours, level number, steps and an interstitial flag. The strings must match the names
/// that appear in the data.
/// </summary>
public static class LevelConstants
{
    public const string KEY_DATA = "data";
    public const string KEY_CYLINDERS = "cylinders";
    public const string KEY_ALL_LEVELS = "all_levels";
    public const string KEY_LEVEL = "level";
    public const string ATTR_KEY = "key";
    public const string ATTR_ROW = "row";
    public const string ATTR_COL = "col";
    public const string ATTR_COLORS = "colors";
    public const string ATTR_LV = "LV";
    public const string ATTR_STEP = "step";
    public const string ATTR_INTERSITITAL = "interstitial";
}
