/// <summary>
/// A versions hash string together with the metadata for each version.
/// </summary>
public struct JCloudDocumentVersions
{
	public string versionsHash;
	public JCloudDocumentVersionMetadata[] versionsMetadata;
};
