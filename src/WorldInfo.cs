using UnityEngine;

/// <summary>
/// One world the browser can show: its file, and the header details read from it once precached.
/// </summary>
public class WorldInfo
{
	public enum PrecacheState
	{
		NotLoaded,
		Loading,
		Precached
	}

	public PrecacheState precacheMetadataState;
	// The world file; its name is the file name without extension ("Basic", "Credits", ...).
	public TextAsset localFile;
	public Texture2D previewTexture;
	public string name;
	public string author;
	public string description;
	// Negative when the world has no rating.
	public float rating = -1f;
	public ItemID requiredItemID;
	public bool builtIn;

	public bool IsBuiltInWorld()
	{
		return builtIn;
	}
}
