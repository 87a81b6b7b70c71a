/// <summary>
/// Open, conflict and editing states that a cloud document can be in.
/// </summary>
public enum JCloudDocumentState
{
	JCloudDocumentStateClosed,
    JCloudDocumentStateOpening,
    JCloudDocumentStateNormal,
    JCloudDocumentStateInConflict,
    JCloudDocumentStateEditingDisabled
};
