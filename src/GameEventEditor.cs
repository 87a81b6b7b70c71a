/*
 * Immediate-mode GUI helpers that events call from OnGUI on every redraw: number fields show the
 * current value in invariant culture and write back only text that parses, so a bad entry leaves
 * the value untouched. The vector, color and link editors build on the single-value fields, and a
 * link's name field appears only for NamedObject.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Editor fields the events draw in their OnGUI: each value is a label followed by a text field.
/// Text that doesn't parse leaves the value as it was.
/// </summary>
public static class GameEventEditor
{
	public static void DrawHeaderTitle(string title)
	{
		GUILayout.Label(title);
	}

	public static void DoGUIString(string label, ref string value)
	{
		GUILayout.Label(label);
		value = GUILayout.TextField(value);
	}

	public static void DoGUIFloat(string label, ref float value, object owner)
	{
		GUILayout.Label(label);
		float parsed;
		// Parsing uses invariant culture: 1.5 parses, while 1,5 fails and keeps the old value.
		if (float.TryParse(GUILayout.TextField(value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
		{
			value = parsed;
		}
	}

	public static void DoGUIInt(string label, ref int value, object owner)
	{
		GUILayout.Label(label);
		int parsed;
		if (int.TryParse(GUILayout.TextField(value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
		{
			value = parsed;
		}
	}

	private static void DoGUIByte(string label, ref byte value)
	{
		GUILayout.Label(label);
		byte parsed;
		// Out-of-range text such as 256 or -1 fails to parse, so each channel stays within 0 to
		// 255.
		if (byte.TryParse(GUILayout.TextField(value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
		{
			value = parsed;
		}
	}

	public static void DoGUIBool(string label, ref bool value)
	{
		value = GUILayout.Toggle(value, label);
	}

	// One button per enum name; the clicked one becomes the selection.
	public static void DoGUIEnum(string label, ref int selection, Type enumType)
	{
		GUILayout.Label(label);
		string[] names = Enum.GetNames(enumType);
		Array values = Enum.GetValues(enumType);
		GUILayout.BeginHorizontal();
		// If no button is clicked this frame, selection keeps its value.
		for (int i = 0; i < names.Length; i++)
		{
			if (GUILayout.Button(names[i]))
			{
				// This stores the member's numeric value, not its index i; for an enum whose
				// values skip numbers, the two differ.
				selection = Convert.ToInt32(values.GetValue(i));
			}
		}
		GUILayout.EndHorizontal();
	}

	public static void DoGUIVector(string label, ref Vector3Serialized value)
	{
		// Each component is edited in place, passed by ref as the object's own field.
		DoGUIFloat(label + " X:", ref value.x, value);
		DoGUIFloat(label + " Y:", ref value.y, value);
		DoGUIFloat(label + " Z:", ref value.z, value);
	}

	public static void DoGUIColor(string label, ref ColorSerialized value)
	{
		DoGUIByte(label + " R:", ref value.r);
		DoGUIByte(label + " G:", ref value.g);
		DoGUIByte(label + " B:", ref value.b);
		DoGUIByte(label + " A:", ref value.a);
	}

	public static void DoGUIGameObjectLink(string label, ref GameObjectLink link)
	{
		// The type goes through int so that DoGUIEnum can serve any enum.
		int selection = (int)link.type;
		DoGUIEnum(label, ref selection, typeof(GameObjectType));
		link.type = (GameObjectType)selection;
		// The name is edited only for NamedObject, matching FindObjectFromLink, which reads the
		// name only in that case.
		if (link.type == GameObjectType.NamedObject)
		{
			DoGUIString(label + " Name:", ref link.name);
		}
	}
}
