/*
 * Holds the save as one in-memory dictionary from key to typed value. Load fills it from
 * SaveKeyValue records, GetInt, SetInt and GetFloat work on it, and Save passes a copy to the
 * platform's local save as a coroutine on GameState. Every load ends by stamping SAVE_VERSION into
 * the data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

/// <summary>
/// The save: typed key values, loaded and saved through the platform.
/// </summary>
public class SaveGame
{
	public class SaveKeyValue
	{
		[XmlAttribute] public string key;
		[XmlAttribute] public SaveKeyType type;
		[XmlAttribute] public string value;

		public SaveKeyValue()
		{
		}

		public SaveKeyValue(string key, object data)
		{
			this.key = key;
			type = data is int ? SaveKeyType.Int : data is long ? SaveKeyType.Long : data is float ? SaveKeyType.Float : SaveKeyType.String;
			value = Convert.ToString(data, CultureInfo.InvariantCulture);
		}

		public object GetValue()
		{
			switch (type)
			{
				case SaveKeyType.Int: return int.Parse(value, CultureInfo.InvariantCulture);
				case SaveKeyType.Long: return long.Parse(value, CultureInfo.InvariantCulture);
				case SaveKeyType.Float: return float.Parse(value, CultureInfo.InvariantCulture);
				default: return value;
			}
		}
	}

	// A save with an older version (or none) is reset on load.
	public const int SAVE_VERSION = 2;
	public const string SAVE_VERSION_KEY = "saveVersion";

	public static bool saveVersionWasReset = false;

	static Dictionary<string, object> data = new Dictionary<string, object>();

	public static void Load(SaveKeyValue[] values)
	{
		data.Clear();
		foreach (SaveKeyValue keyValue in values)
			data[keyValue.key] = keyValue.GetValue();

		// An empty array means a new save, not an old one. A non-empty save with saveVersion 1, or
		// with no saveVersion (read as 0), is cleared here.
		saveVersionWasReset = values.Length > 0 && GetInt(SAVE_VERSION_KEY) < SAVE_VERSION;
		if (saveVersionWasReset)
			data.Clear();
		data[SAVE_VERSION_KEY] = SAVE_VERSION;
	}

	public static void Save()
	{
		// The copy keeps SetInt calls made after this point out of the write that has already
		// started.
		GameState.Instance().StartCoroutine(Platform.instance.DoSaveLocal(new Dictionary<string, object>(data), null));
	}

	public static int GetInt(string key)
	{
		object value;
		// A missing key, or a value of another type such as a long, gives 0.
		return data.TryGetValue(key, out value) && value is int ? (int)value : 0;
	}

	public static void SetInt(string key, int value)
	{
		data[key] = value;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		object value;
		return data.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
	}
}
