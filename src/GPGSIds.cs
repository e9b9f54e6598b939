/// <summary>
/// Holds the string constant that identifies the throw high-score leaderboard.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_ninja_throw_high_score = "LEADERBOARD_ID_PLACEHOLDER";
}
