/// <summary>
/// Pairs the reason for an external cloud change with the affected key-value changes.
/// </summary>
public struct JCloudDataExternalChange
{
	public JCloudDataChangeReason Reason;
	public JCloudKeyValueChange[] ChangedKeyValues;
};
