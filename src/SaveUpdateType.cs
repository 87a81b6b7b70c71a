/// <summary>
/// Save update type
/// </summary>
public enum SaveUpdateType
{
    /// <summary>
    /// Never is 0, so a default field selects Never.
    /// </summary>
    Never,
    Lesser,
    Greater
}
