/// <summary>
/// Holds one compile-time string constant for a leaderboard; const values are inlined into calling
/// code.
/// </summary>
public static class GPGSIds
{
  public const string leaderboard_leaderboard = "YOUR_LEADERBOARD_ID";
}
