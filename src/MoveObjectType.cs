/// <summary>
/// Motion curves for moving an object: interpolated variants or acceleration.
/// </summary>
public enum MoveObjectType
{
    Interpolate_Linear,
    Interpolate_Smooth,
    Interpolate_EaseIn,
    Ineterpolate_EaseInSteep,
    Accelerate
}
