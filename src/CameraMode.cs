/// <summary>
/// Camera mode
/// </summary>
public enum CameraMode
{
    /// <summary>
    /// Default is 0, so an unassigned field selects Default.
    /// </summary>
    Default,
    FirstPerson
}
