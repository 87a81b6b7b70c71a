using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts by key, from Resources/Strings.txt ("key=text" lines, "\n" for a new line).
/// </summary>
public static class StringManager
{
	static Dictionary<string, string> strings;

	/// <summary>
	/// A key that the table lacks gives the key itself; logMissing also logs a warning for it.
	/// </summary>
	public static string GetString(string key, bool logMissing = false)
	{
		if (strings == null)
		{
			strings = new Dictionary<string, string>();
			TextAsset file = (TextAsset)Resources.Load("Strings");
			foreach (string line in file.text.Split('\n'))
			{
				int split = line.IndexOf('=');
				if (split > 0)
					strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
			}
		}

		string text;
		if (strings.TryGetValue(key, out text))
			return text;
		if (logMissing)
			Debug.LogWarning("StringManager: no text for key " + key);
		return key;
	}
}
