/// <summary>
/// Kinds of change reported for a cloud document: added, changed or removed.
/// </summary>
public enum JCloudDocumentChangeType
{
	Added,
	Changed,
	Removed
};
