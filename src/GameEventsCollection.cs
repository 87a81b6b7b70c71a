using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The world's named event sequences. An object runs the sequence named by its definition's
/// GameEventName, one event after another.
/// </summary>
[Serializable]
public class GameEventsCollection
{
	[Serializable]
	public class Sequence
	{
		[XmlAttribute("name")]
		public string name = String.Empty;

		[XmlElement("GE_3DText", typeof(GE_3DText))]
		[XmlElement("GE_CameraShake", typeof(GE_CameraShake))]
		[XmlElement("GE_ColorOverride", typeof(GE_ColorOverride))]
		[XmlElement("GE_Delay", typeof(GE_Delay))]
		[XmlElement("GE_Destroy", typeof(GE_Destroy))]
		[XmlElement("GE_DropObject", typeof(GE_DropObject))]
		public List<GameEventBase> events = new List<GameEventBase>();
	}

	[XmlElement("sequence")]
	public List<Sequence> sequences = new List<Sequence>();

	// Null when no sequence has that name.
	public List<GameEventBase> FindSequence(string name)
	{
		for (int i = 0; i < sequences.Count; i++)
		{
			if (sequences[i].name == name)
			{
				return sequences[i].events;
			}
		}
		return null;
	}
}
