/// <summary>
/// Selectable control schemes: an equal turn-rate touch area or one of several tilt-to-steer
/// variants.
/// </summary>
public enum AppleTVControlsToggle
{
    TouchAreaEqualTurnRate,
    TiltToSteer,
	TiltToSteer0,
    TiltToSteer01,
    TiltToSteer02,
    TiltToSteer03,
	TiltToSteer2,
    TiltToSteer3,
    TiltToSteer4
}
