/// <summary>
/// iOS touch mode
/// </summary>
public enum IOSTouchMode
{
    /// <summary>
    /// Traditional 3x3 touch screen control
    /// </summary>
    TouchArea,
    /// <summary>
    /// iOS touch mode for 3D touch devices
    /// </summary>
    ForceTouch
}
