/// <summary>
/// An enumbeation of the different game states
/// </summary>
public enum CurrentGameState
{
    /// <summary>
    /// In the Launch Screen
    /// </summary>
    GS_LaunchScreen,
    /// <summary>
    /// In game
    /// </summary>
    GS_Playing,
    /// <summary>
    /// Player has died, in gameover
    /// </summary>
    GS_GameOver,
    /// <summary>
    /// Editing a level
    /// </summary>
    GS_EditMode,
    /// <summary>
    /// Game does nothing
    /// </summary>
    GS_Unititialized,
    /// <summary>
    /// In the options screen
    /// </summary>
    GS_Options
}
