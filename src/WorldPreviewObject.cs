using UnityEngine;

/// <summary>
/// A world in the browser's list with the preview object shown for it and the precache state that
/// preview was built for.
/// </summary>
public class WorldPreviewObject
{
	public WorldInfo worldInfo;
	public GameObject previewGameObject;
	public WorldInfo.PrecacheState currentPrecacheState;
}
