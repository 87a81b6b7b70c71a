/// <summary>
/// Save key type
/// </summary>
public enum SaveKeyType
{
    /// <summary>
    /// System.Int32
    /// </summary>
    Int,
    /// <summary>
    /// System.Int64
    /// </summary>
    Long,
    /// <summary>
    /// System.String
    /// </summary>
    String,
    /// <summary>
    /// System.Single
    /// </summary>
    Float
}
