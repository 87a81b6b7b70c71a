/// <summary>
/// Represents the desired buttons you want for the generic dialog
/// </summary>
public enum DialogType
{
    /// <summary>
    /// Only has an OK button
    /// </summary>
    OK,
    /// <summary>
    /// Has both an OK and CANCEL button
    /// </summary>
    OK_CANCEL,
    /// <summary>
    /// Has a YES and a NO button
    /// </summary>
    YES_NO,
    /// <summary>
    /// Has a YES, NO, and CANCEL button
    /// </summary>
    YES_NO_CANCEL,
	/// <summary>
	/// Has a YES, VIEW, and CANCEL button
	/// </summary>
    YES_VIEW_CANCEL,
    /// <summary>
    /// Only has a CANCEL button
    /// </summary>
    CANCEL,
    /// <summary>
    /// Does not have any buttons
    /// </summary>
    NO_BUTTONS
}
