/*
 * Holds x, y and z as XML attributes; ToVector turns them into a Unity Vector3.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Vector3Serialized
{
	[XmlAttribute("x")]
	public float x;
	[XmlAttribute("y")]
	public float y;
	[XmlAttribute("z")]
	public float z;

	/// <summary>
	/// XmlSerializer needs this parameterless constructor.
	/// </summary>
	public Vector3Serialized()
	{
	}

	public Vector3Serialized(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3 ToVector()
	{
		return new Vector3(x, y, z);
	}
}
