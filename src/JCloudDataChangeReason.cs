/// <summary>
/// Reasons reported for an external change to cloud key-value data.
/// </summary>
public enum JCloudDataChangeReason
{
    JCloudDataServerChange,
    JCloudDataInitialSyncChange,
    JCloudDataQuotaViolationChange,
    JCloudDataAccountChange
};
