/// <summary>
/// Whether we are waiting for a news retreival, if it failed, or if it succeeded
/// </summary>
public enum NewsState
{
    /// <summary>
    /// Waiting is 0, so a new field starts in the waiting state.
    /// </summary>
    Waiting,
    Retreived,
    Failed
}
