/*
 * Keeps a color as four byte attributes, r, g, b and a, for XML; ToColor goes through Color32, so
 * each byte from 0 to 255 maps to 0 to 1, e.g. 255 to 1 and 0 to 0.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class ColorSerialized
{
	[XmlAttribute("r")]
	public byte r;
	[XmlAttribute("g")]
	public byte g;
	[XmlAttribute("b")]
	public byte b;
	[XmlAttribute("a")]
	public byte a;

	// XmlSerializer needs a public parameterless constructor.
	public ColorSerialized()
	{
	}

	public ColorSerialized(byte r, byte g, byte b, byte a)
	{
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public Color ToColor()
	{
		return new Color32(r, g, b, a);
	}
}
