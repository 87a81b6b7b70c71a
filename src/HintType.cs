/// <summary>
/// Various types of hints that display on-screen messaging
/// </summary>
public enum HintType
{
    /// <summary>
    /// Player does not know how to steer
    /// </summary>
    Steer,
    /// <summary>
    /// Player does not know how to jump
    /// </summary>
    Jump,
    /// <summary>
    /// Player does not know how to avoid a cloud
    /// </summary>
    AvoidClouds
}
