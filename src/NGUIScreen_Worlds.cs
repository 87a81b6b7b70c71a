using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world browser screen: built-in worlds, the player's own worlds (level editor) or user worlds.
/// </summary>
public class NGUIScreen_Worlds : NGUIScreen_Base, WorldBrowserListener
{
	// Resources/BuiltInWorlds.txt: one built-in world a line, its file name under Resources/Worlds/
	// and, when it needs one, the ItemID that unlocks it.
	private const string BUILT_IN_WORLDS_RESOURCE = "BuiltInWorlds";

	public WorldBrowser worldBrowser;

	[NonSerialized]
	public WorldInfo selectedWorld;

	private WorldBrowseMode mode;

	public WorldBrowseMode Mode
	{
		get
		{
			return mode;
		}
	}

	public void EnableScreenWithMode(WorldBrowseMode newMode)
	{
		mode = newMode;
		EnableScreen();
		if (mode == WorldBrowseMode.BuiltIn)
		{
			worldBrowser.InitializeWithInfoList(this, LoadBuiltInWorlds(), -1, true);
		}
		else if (mode == WorldBrowseMode.LevelEditor)
		{
			worldBrowser.InitializeWithInfoList(this, Platform.instance.GetLocaUserlUGCLevelInfo(), -1, true);
		}
		else
		{
			// User worlds arrive one at a time from the platform.
			worldBrowser.InitializeWithInfoList(this, new List<WorldInfo>(), -1, true);
			Platform.instance.DownloadUGCWorldInfos(mode, delegate(WorldInfo info)
			{
				worldBrowser.AddOrUpdateWorldInfo(info);
			});
		}
	}

	public void NotifyWorldSelected(WorldInfo selectedWorld)
	{
		this.selectedWorld = selectedWorld;
	}

	private List<WorldInfo> LoadBuiltInWorlds()
	{
		List<WorldInfo> worlds = new List<WorldInfo>();
		TextAsset list = (TextAsset)Resources.Load(BUILT_IN_WORLDS_RESOURCE);
		foreach (string line in list.text.Split('\n'))
		{
			string[] parts = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				continue;
			}
			WorldInfo info = new WorldInfo();
			info.localFile = (TextAsset)Resources.Load("Worlds/" + parts[0]);
			info.builtIn = true;
			if (parts.Length > 1)
			{
				info.requiredItemID = (ItemID)Enum.Parse(typeof(ItemID), parts[1]);
			}
			worlds.Add(info);
		}
		return worlds;
	}
}
