/*
 * Metadata for one version of a cloud document: identifier bytes, modification time and a current
 * flag.
 */
using System;



public struct JCloudDocumentVersionMetadata
{
	public byte[] uniqueIdentifier;
	public DateTime modificationDate;
	public bool isCurrent;
};
