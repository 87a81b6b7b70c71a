/// <summary>
/// Type tags for cloud key-value data that tell how to read an object value.
/// </summary>
public enum JCloudDataValueType
{
    JCloudDataNull,
    JCloudDataInt,
    JCloudDataFloat,
    JCloudDataString
};
