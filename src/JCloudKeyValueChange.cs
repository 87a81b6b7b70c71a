/// <summary>
/// One key's change, holding the old and new values with type tags that tell how to cast each
/// object.
/// </summary>
public struct JCloudKeyValueChange
{
    public string Key;
    public JCloudDataValueType OldValueType;
    public object OldValue;
    public JCloudDataValueType NewValueType;
    public object NewValue;
};
