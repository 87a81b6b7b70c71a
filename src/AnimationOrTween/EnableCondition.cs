/*
 * Three options for a disabled target, with DoNothing as the zero default.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay,
		IgnoreDisabledState,
	}
}
