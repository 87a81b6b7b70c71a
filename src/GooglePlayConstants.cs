/// <summary>
/// Enumarator that represents possible achievements keys
/// </summary>
public static class GooglePlayConstants
{
    #region Constants
    /// <summary>
    /// Each value is the field name in upper case with an _ID suffix, so a key can be found in
    /// either form. Being const, these strings are copied into calling assemblies at compile time,
    /// so a changed value takes effect there only after those assemblies are rebuilt.
    /// </summary>
    public const string achievement_meteorite = "ACHIEVEMENT_METEORITE_ID";
    public const string achievement_magellan = "ACHIEVEMENT_MAGELLAN_ID";
    public const string achievement_meteor = "ACHIEVEMENT_METEOR_ID";
    public const string achievement_knight = "ACHIEVEMENT_KNIGHT_ID";
    public const string achievement_nighthawk = "ACHIEVEMENT_NIGHTHAWK_ID";
    public const string achievement_cirrus = "ACHIEVEMENT_CIRRUS_ID";
    public const string achievement_king = "ACHIEVEMENT_KING_ID";
    public const string achievement_falcon = "ACHIEVEMENT_FALCON_ID";
    public const string achievement_cumulonimbus = "ACHIEVEMENT_CUMULONIMBUS_ID";
    public const string achievement_gagarin = "ACHIEVEMENT_GAGARIN_ID";
    public const string achievement_yeager = "ACHIEVEMENT_YEAGER_ID";
    public const string achievement_montgolfier = "ACHIEVEMENT_MONTGOLFIER_ID";
    public const string achievement_swallow = "ACHIEVEMENT_SWALLOW_ID";
    public const string achievement_lindbergh = "ACHIEVEMENT_LINDBERGH_ID";
    public const string achievement_goddard = "ACHIEVEMENT_GODDARD_ID";
    /// <summary>
    /// A leaderboard key listed among the achievements; the leaderboard_ prefix, not the position
    /// in the list, marks which kind a key is.
    /// </summary>
    public const string leaderboard_labyrinth_high_score = "LEADERBOARD_LABYRINTH_HIGH_SCORE_ID";
    public const string achievement_rook = "ACHIEVEMENT_ROOK_ID";
    /// <summary>
    /// Leaderboard key for the apocalypse high score, alongside the labyrinth and basic ones.
    /// </summary>
    public const string leaderboard_apocalypse_high_score = "LEADERBOARD_APOCALYPSE_HIGH_SCORE_ID";
    public const string achievement_armstrong = "ACHIEVEMENT_ARMSTRONG_ID";
    public const string achievement_cumulus = "ACHIEVEMENT_CUMULUS_ID";
    public const string achievement_queen = "ACHIEVEMENT_QUEEN_ID";
    public const string achievement_bishop = "ACHIEVEMENT_BISHOP_ID";
    /// <summary>
    /// Third leaderboard key; labyrinth, apocalypse and basic are the only leaderboards in this
    /// class.
    /// </summary>
    public const string leaderboard_basic_high_score = "LEADERBOARD_BASIC_HIGH_SCORE_ID";
    public const string achievement_meteoroid = "ACHIEVEMENT_METEOROID_ID";
    public const string achievement_aldrin = "ACHIEVEMENT_ALDRIN_ID";
    public const string achievement_sparrow = "ACHIEVEMENT_SPARROW_ID";
    public const string achievement_eagle = "ACHIEVEMENT_EAGLE_ID";
    public const string achievement_wright = "ACHIEVEMENT_WRIGHT_ID";
    #endregion
}
