/// <summary>
/// Game object type
/// </summary>
public enum GameObjectType
{
    /// <summary>
    /// No reference
    /// </summary>
    None,
    /// <summary>
    /// Player object
    /// </summary>
    Player,
    /// <summary>
    /// Main camera object
    /// </summary>
    MainCamera,
    /// <summary>
    /// Any other object that is not referenced by the GameObjectManager
    /// </summary>
    NamedObject,
	/// <summary>
	/// References the execting object rather than looking up the name
	/// </summary>
	EventSource
}
