using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The input bindings: an action's key, kept in the save as "input_" + action.
/// </summary>
public static class RTSInput
{
	static readonly Dictionary<string, KeyCode> defaultBindings = new Dictionary<string, KeyCode>
	{
		{ "steerLeft", KeyCode.A },
		{ "steerRight", KeyCode.D },
		{ "jump", KeyCode.Space },
		{ "pause", KeyCode.Escape },
	};

	public static Dictionary<string, KeyCode> bindings = new Dictionary<string, KeyCode>(defaultBindings);

	public static void Load()
	{
		bindings = new Dictionary<string, KeyCode>(defaultBindings);
		foreach (string action in defaultBindings.Keys)
		{
			int saved = SaveGame.GetInt("input_" + action);
			if (saved != (int)KeyCode.None)
				bindings[action] = (KeyCode)saved;
		}
	}

	/// <summary>
	/// Puts every binding back to its default; save also writes them to the save file.
	/// </summary>
	public static void ResetAllInputs(bool save)
	{
		bindings = new Dictionary<string, KeyCode>(defaultBindings);
		if (save)
		{
			foreach (KeyValuePair<string, KeyCode> binding in bindings)
				SaveGame.SetInt("input_" + binding.Key, (int)binding.Value);
			SaveGame.Save();
		}
	}
}
