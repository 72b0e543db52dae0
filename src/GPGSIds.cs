/// <summary>
/// Holds compile-time string constants for five achievement identifiers and one leaderboard
/// identifier. Being const, their values are copied into any code that reads them.
/// </summary>
public static class GPGSIds
{
    public const string achievement_achievement2 = "YOUR_ACHIEVEMENT_2_ID";
    public const string achievement_achievement3 = "YOUR_ACHIEVEMENT_3_ID";
    public const string achievement_achievement4 = "YOUR_ACHIEVEMENT_4_ID";
    public const string achievement_achievement5 = "YOUR_ACHIEVEMENT_5_ID";
    public const string leaderboard_high_scores = "YOUR_LEADERBOARD_ID";
    public const string achievement_achievement1 = "YOUR_ACHIEVEMENT_1_ID";
}
