/// <summary>
/// Which space to offset in
/// </summary>
public enum OffsetSpace
{
    /// <summary>
    /// World is 0, the value of an unassigned field.
    /// </summary>
    World,
    Local
}
