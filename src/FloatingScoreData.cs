using System;

/// <summary>
/// Represends all the data needed to create a floating score
/// </summary>
[Serializable]
public struct FloatingScoreData
{
    /// <summary>
    /// User name
    /// </summary>
    public string displayText;
    /// <summary>
    /// Score
    /// </summary>
    public long score;
    /// <summary>
    /// Action the responds to floating score passing by
    /// </summary>
    public Action onPass;
    /// <summary>
    /// Is it the local user
    /// </summary>
    public bool isLocalUser;
    /// <summary>
    /// Get daily time
    /// </summary>
    public bool daily;
}
