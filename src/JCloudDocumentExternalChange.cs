/// <summary>
/// A cloud document path paired with the kind of change made to it.
/// </summary>
public struct JCloudDocumentExternalChange
{
	public string path;
	public JCloudDocumentChangeType	change;
};
