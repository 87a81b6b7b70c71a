/// <summary>
/// The types of Sky and Material Overrides one can make.
/// </summary>
public enum LightOverrideType
{
    /// <summary>
    /// Implicit ordinals 0 to 4; Sky_Color is the value of an unset field.
    /// </summary>
    Sky_Color,
    Ambient_Light,
    Sunlight_Color,
    Sunlight_Intensity,
    Fog_Color
}
