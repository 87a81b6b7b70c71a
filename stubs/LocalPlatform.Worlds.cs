// Stand-in for the platform service's world members (workshop and local world files): worlds are read from local folders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public partial class LocalPlatform
{
	public string GetWorldPlayedSaveKey(WorldInfo info)
	{
		return info.localFile.name;
	}

	/// <summary>
	/// Loading for a frame, then the header details are read from the world file's root attributes.
	/// </summary>
	public IEnumerator PrecacheWorldInfoDetails(WorldInfo info, Action<WorldInfo> onComplete = null)
	{
		info.precacheMetadataState = WorldInfo.PrecacheState.Loading;
		yield return null;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(info.localFile.text);
		info.name = doc.DocumentElement.GetAttribute("world_name");
		info.author = doc.DocumentElement.GetAttribute("world_author");
		info.description = doc.DocumentElement.GetAttribute("world_description");
		// A user world's rating, when its file has one.
		string rating = doc.DocumentElement.GetAttribute("rating");
		if (rating.Length > 0)
		{
			info.rating = float.Parse(rating, System.Globalization.CultureInfo.InvariantCulture);
		}
		info.precacheMetadataState = WorldInfo.PrecacheState.Precached;
		if (onComplete != null)
		{
			onComplete(info);
		}
	}

	public void UnloadWorldInfoDetails(WorldInfo info)
	{
		throw new NotSupportedException();
	}

	public Texture2D GetPreviewImageForWorld(WorldInfo info)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// The player's own worlds: the world files in dataFolder/MyWorlds.
	/// </summary>
	public List<WorldInfo> GetLocaUserlUGCLevelInfo()
	{
		return ReadWorldFolder("MyWorlds");
	}

	/// <summary>
	/// User worlds: the world files in dataFolder/UserWorlds, one callback per world.
	/// </summary>
	public void DownloadUGCWorldInfos(WorldBrowseMode mode, Action<WorldInfo> onWorldInfoFetched)
	{
		foreach (WorldInfo info in ReadWorldFolder("UserWorlds"))
		{
			onWorldInfoFetched(info);
		}
	}

	private static List<WorldInfo> ReadWorldFolder(string folderName)
	{
		List<WorldInfo> worlds = new List<WorldInfo>();
		string[] files = Directory.GetFiles(Path.Combine(dataFolder, folderName), "*.xml");
		Array.Sort(files, StringComparer.Ordinal);
		foreach (string file in files)
		{
			TextAsset worldFile = new TextAsset(File.ReadAllText(file));
			worldFile.name = Path.GetFileNameWithoutExtension(file);
			WorldInfo info = new WorldInfo();
			info.localFile = worldFile;
			worlds.Add(info);
		}
		return worlds;
	}

	public WorldInfo GetPortalLevelInfo()
	{
		throw new NotSupportedException();
	}

	public IEnumerator DownloadPortalLevel()
	{
		throw new NotSupportedException();
	}

	public List<Hashtable> GetButtonDataForWorldInfo(WorldInfo worldInfo, WorldBrowseMode screenMode)
	{
		throw new NotSupportedException();
	}

	public bool VisitUGCItemHomepage(WorldInfo info)
	{
		throw new NotSupportedException();
	}

	public IEnumerator UnsubscribeFromLevel(WorldInfo info, Action<WorldInfo> onComplete, Action onFail)
	{
		throw new NotSupportedException();
	}

	public IEnumerator DownloadAndPlayUGCLevel(WorldInfo info, Action onSuccess, Action onFail)
	{
		throw new NotSupportedException();
	}

	public IEnumerator DuplicateUGCLevel(WorldInfo world, string targetFileName, Action OnComplete, Action OnFail)
	{
		throw new NotSupportedException();
	}

	public IEnumerator SubmitUserVote(bool vote)
	{
		throw new NotSupportedException();
	}

	public IEnumerator SubmitUserRating(WorldInfo info, float rating)
	{
		throw new NotSupportedException();
	}

	public string[] GetTags()
	{
		throw new NotSupportedException();
	}
}
