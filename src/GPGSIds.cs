/// <summary>
/// Play Games resource ids; the leaderboard's id is a placeholder for the game's own.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard__ = "YOUR_LEADERBOARD_ID";
}
