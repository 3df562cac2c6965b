/// <summary>
/// Compile-time string constants that hold achievement ids for the suffixes 5, 10, 20, 30, 40 and
/// 50, so each id is written in only one place.
/// </summary>
public static class GPGSIds
{
    public const string achievement_5 = "YOUR_ACHIEVEMENT_ID_5";

    public const string achievement_50 = "YOUR_ACHIEVEMENT_ID_50";
    public const string achievement_40 = "YOUR_ACHIEVEMENT_ID_40";
    public const string achievement_30 = "YOUR_ACHIEVEMENT_ID_30";
    public const string achievement_20 = "YOUR_ACHIEVEMENT_ID_20";
    public const string achievement_10 = "YOUR_ACHIEVEMENT_ID_10";
}
