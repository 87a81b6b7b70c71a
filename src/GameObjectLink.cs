/*
 * Picks an event's target object by type; name counts only for NamedObject.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class GameObjectLink
{
	[XmlAttribute("type")]
	public GameObjectType type = GameObjectType.None;

	// Only read for GameObjectType.NamedObject.
	[XmlAttribute("name")]
	public string name = String.Empty;
}
