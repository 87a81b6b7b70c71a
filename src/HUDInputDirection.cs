/// <summary>
/// Enum defining various possible input directions
/// </summary>
public enum HUDInputDirection
{
	/// <summary>
	/// Input direction up
	/// </summary>
	up,
	/// <summary>
	/// Input direction down
	/// </summary>
	down,
	/// <summary>
	/// Input direction left
	/// </summary>
	left,
	/// <summary>
	/// Input direction right
	/// </summary>
	right,
	/// <summary>
	/// Invalid input direction
	/// </summary>
	invalid
}
