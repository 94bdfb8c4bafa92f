/// <summary>
/// Holds achievement and leaderboard identifiers as string constants, so callers use named members
/// instead of repeating literals. Because they are const, the compiler copies each value into
/// calling code at compile time. Callers in other assemblies therefore pick up a changed value only
/// after they are recompiled.
/// </summary>
public static class GPGSHeadSoccerAlleRoAndroid
{
	public const string achievement_league_mode = "ACHIEVEMENT_LEAGUE_MODE_ID";
	public const string leaderboard_top_scorer = "LEADERBOARD_TOP_SCORER_ID";
	public const string achievement_cup_mode = "ACHIEVEMENT_CUP_MODE_ID";
	public const string achievement_first_victory = "ACHIEVEMENT_FIRST_VICTORY_ID";
	public const string leaderboard_won_matches = "LEADERBOARD_WON_MATCHES_ID";
	public const string leaderboard_won_leagues = "LEADERBOARD_WON_LEAGUES_ID";
	public const string achievement_your_first_goal = "ACHIEVEMENT_YOUR_FIRST_GOAL_ID";
	public const string leaderboard_won_cups = "LEADERBOARD_WON_CUPS_ID";
	public const string achievement_first_match = "ACHIEVEMENT_FIRST_MATCH_ID";
}
