/// <summary>
/// The combination of conditions required for an effect to activate
/// </summary>
public enum CombineType
{
    /// <summary>
    /// Must have all the conditions
    /// </summary>
    All,
    /// <summary>
    /// Can have only one of the conditions
    /// </summary>
    Any
}
