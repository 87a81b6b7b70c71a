/*
 * Horizontally scrolling carousel of world previews. previewObjs keeps one entry per WorldInfo in
 * list order, and each entry owns a preview object placed at index × previewObjectSpacing under
 * previewObjRoot. SelectWorldAtIndex clamps the index, toggles the arrow buttons, notifies the
 * listener, requests metadata precaching, sets up previews and lights "new" badges toward unplayed
 * worlds. Update then eases the root so that the selection sits at the origin. Init must run
 * first, since it finds previewObjRoot.
 */
using UnityEngine;

[System.Serializable]
public class WorldBrowser : MonoBehaviour, IHorizontalDraggable
{
	public GameObject previewPrefab;

	public GameObject loadingPreviewPrefab;

	public Texture worldLockedIcon;

	/// <summary>
	/// Makes the next selection pass request precaching for every world; cleared after that pass.
	/// </summary>
	private bool bWorldListPrecacheIsDirty;

	/// <summary>
	/// Makes every preview set up in the next selection pass refill its item data; cleared after
	/// that pass.
	/// </summary>
	private bool bWorldListUnlocksDirty;

	public UILabel loadingLabel;

	public NGUI_ListPopulator.ListItemLookup[] itemLookup;

	public GameObject btn_Prev;

	public GameObject btn_Next;

	[SerializeField]
	private GameObject leftBadge;

	[SerializeField]
	private GameObject rightBadge;

	/// <summary>
	/// Becomes -1 when InitializeWithInfoList gets an empty list; the next added world resets it to
	/// 0.
	/// </summary>
	private int selectedWorldIndex;

	[System.NonSerialized]
	public WorldInfo selectedWorldInfo;

	private WorldBrowserListener listener;

	private GameObject previewObjRoot;

	private WorldBrowserListener owner;

	public float previewObjectSpacing = 830f;

	[System.NonSerialized]
	public bool showNewBadges = true;

	/// <summary>
	/// Where Update moves the root to: desiredOffset, the selection's resting position, plus any
	/// drag offset from UpdateOffset.
	/// </summary>
	private Vector3 targetSelectorOffset = Vector3.zero;

	private Vector3 desiredOffset = Vector3.zero;

	private System.Collections.Generic.List<WorldPreviewObject> previewObjs = new System.Collections.Generic.List<WorldPreviewObject>(100);

	public int SelectedWorldIndex
	{
		get
		{
			return selectedWorldIndex;
		}
	}

	/// <summary>
	/// Templates are processed only while active. previewObjRoot is taken from the preview
	/// template's parent only the first time. Every existing preview object is destroyed.
	/// </summary>
	public void Init(WorldBrowserListener owner)
	{
		listener = owner;
		if ((bool)previewPrefab && previewPrefab.activeSelf)
		{
			if (previewObjRoot == null)
			{
				previewObjRoot = previewPrefab.transform.parent.gameObject;
			}
			NGUI_ListPopulator.SetupPrefab(previewPrefab, itemLookup);
		}
		if ((bool)loadingPreviewPrefab && loadingPreviewPrefab.activeSelf)
		{
			loadingPreviewPrefab.SetActive(false);
		}
		loadingLabel.gameObject.SetActive(false);
		for (int i = 0; i < previewObjs.Count; i++)
		{
			if (previewObjs[i] != null && (bool)previewObjs[i].previewGameObject)
			{
				Object.Destroy(previewObjs[i].previewGameObject);
			}
		}
		previewObjs.Clear();
	}

	private void ShowBadge(GameObject badge, bool show)
	{
		if (badge != null)
		{
			badge.SetActive(show);
		}
	}

	private int FindWorldPreviewIndex(WorldInfo info)
	{
		for (int i = 0; i < previewObjs.Count; i++)
		{
			if (previewObjs[i] != null && previewObjs[i].worldInfo == info)
			{
				return i;
			}
		}
		return -1;
	}

	public void SetDirty(bool precacheStateDirty, bool unlocksDirty)
	{
		bWorldListPrecacheIsDirty = precacheStateDirty;
		bWorldListUnlocksDirty = unlocksDirty;
	}

	/// <summary>
	/// WorldInfos are matched by reference, so only an unseen one is added. The reselect that
	/// follows creates its preview.
	/// </summary>
	public void AddOrUpdateWorldInfo(WorldInfo info, bool selectWorld = false)
	{
		if (FindWorldPreviewIndex(info) == -1)
		{
			previewObjs.Add(new WorldPreviewObject
			{
				worldInfo = info,
				currentPrecacheState = info.precacheMetadataState
			});
			if (SelectedWorldIndex == -1)
			{
				selectedWorldIndex = 0;
			}
		}
		RefreshList();
		if (selectWorld)
		{
			TrySelectWorldInfo(info);
		}
	}

	public void RemoveWorldInfo(WorldInfo info)
	{
		int index = FindWorldPreviewIndex(info);
		if (index != -1)
		{
			if ((bool)previewObjs[index].previewGameObject)
			{
				Object.Destroy(previewObjs[index].previewGameObject);
			}
			previewObjs.RemoveAt(index);
		}
		RefreshList();
	}

	/// <summary>
	/// A selectIndex of -1 keeps the previous selection, floored at 0. Each world is added with its
	/// own refresh, and the stored index is then clamped to the end; e.g. 7 with 5 worlds stores 4,
	/// and SelectWorldAtIndex clamps 7 to 4 too.
	/// </summary>
	public void InitializeWithInfoList(NGUIScreen_Worlds eventListener, System.Collections.Generic.List<WorldInfo> worldInfoList, int selectIndex, bool showBadges)
	{
		showNewBadges = showBadges;
		Init(eventListener);
		loadingLabel.gameObject.SetActive(false);
		for (int i = 0; i < previewObjs.Count; i++)
		{
			if ((bool)previewObjs[i].previewGameObject)
			{
				Object.Destroy(previewObjs[i].previewGameObject);
			}
			previewObjs.Clear();
		}
		// Read before the add loop, because each add reselects and can clamp selectedWorldIndex.
		if (selectIndex == -1)
		{
			selectIndex = Mathf.Max(selectedWorldIndex, 0);
		}
		for (int j = 0; j < worldInfoList.Count; j++)
		{
			AddOrUpdateWorldInfo(worldInfoList[j]);
		}
		selectedWorldIndex = Mathf.Min(selectIndex, previewObjs.Count - 1);
		if (selectIndex != -1)
		{
			SelectWorldAtIndex(selectIndex);
		}
	}

	public void OnWorldInfoUpdated(WorldInfo info, System.Collections.Hashtable itemData)
	{
		for (int i = 0; i < previewObjs.Count; i++)
		{
			if (previewObjs[i].worldInfo == info)
			{
				SetupPreviewObject(i);
				previewObjs[i].currentPrecacheState = info.precacheMetadataState;
			}
		}
	}

	public void RefreshList()
	{
		SelectWorldAtIndex(selectedWorldIndex);
	}

	private void SelectWorldAtIndex(int worldIndex)
	{
		loadingLabel.gameObject.SetActive(false);
		if (!previewObjRoot)
		{
			Debug.LogError("previewObjRoot was null in WorldBrowser!");
			return;
		}
		if (previewObjs.Count == 0)
		{
			return;
		}
		worldIndex = Mathf.Clamp(worldIndex, 0, previewObjs.Count - 1);
		if ((bool)btn_Prev)
		{
			btn_Prev.SetActive(worldIndex > 0);
		}
		if ((bool)btn_Next)
		{
			btn_Next.SetActive(worldIndex < previewObjs.Count - 1);
		}
		selectedWorldInfo = previewObjs[worldIndex].worldInfo;
		selectedWorldIndex = worldIndex;
		// Offsets the root so the selection lands at its origin; e.g. index 3 with spacing 830
		// gives -2490 against the preview at +2490.
		targetSelectorOffset = new Vector3((float)(-worldIndex) * previewObjectSpacing, 0f, 0f);
		desiredOffset = targetSelectorOffset;
		if (listener != null)
		{
			listener.NotifyWorldSelected(selectedWorldInfo);
		}
		for (int i = 0; i < previewObjs.Count; i++)
		{
			WorldInfo worldInfo = previewObjs[i].worldInfo;
			if (worldInfo == null)
			{
				Debug.LogError("World info was null in previewObjs in world browser!");
				continue;
			}
			// WorldInfoPrecached rebuilds the preview once the requested details arrive.
			if (worldInfo.precacheMetadataState == WorldInfo.PrecacheState.NotLoaded || bWorldListPrecacheIsDirty)
			{
				Platform.PrecacheWorldInfoDetails(worldInfo, WorldInfoPrecached);
			}
			SetupPreviewObject(i);
		}
		// Cleared only after the loop, so every preview in this pass sees the flags.
		bWorldListPrecacheIsDirty = false;
		bWorldListUnlocksDirty = false;
		bool showLeft = false;
		bool showRight = false;
		// A badged world right of the selection lights the right badge, one to the left lights the
		// left badge, and the selected world itself counts for neither.
		for (int j = 0; j < previewObjs.Count; j++)
		{
			WorldInfo badgeWorldInfo = previewObjs[j].worldInfo;
			if (ShouldShowNewBadge(badgeWorldInfo))
			{
				if (worldIndex < j)
				{
					showRight = true;
				}
				else if (worldIndex > j)
				{
					showLeft = true;
				}
			}
		}
		ShowBadge(leftBadge, showLeft);
		ShowBadge(rightBadge, showRight);
	}

	/// <summary>
	/// Only a saved state of exactly 0 on an unlocked world counts as new. Locked worlds keep -1,
	/// and "Basic" and "Credits" are forced to 1, so neither shows a badge.
	/// </summary>
	private bool ShouldShowNewBadge(WorldInfo world)
	{
		if (!showNewBadges)
		{
			return false;
		}
		string saveKeyForLevel = GetSaveKeyForLevel(world);
		int playedState = -1;
		if (GameUtilities.WorldIsUnlocked(world))
		{
			playedState = SaveGame.GetInt(saveKeyForLevel);
		}
		if (world.localFile.name == "Basic" || world.localFile.name == "Credits")
		{
			playedState = 1;
		}
		if (playedState == 1)
		{
			return false;
		}
		if (playedState == -1)
		{
			return false;
		}
		return playedState == 0;
	}

	/// <summary>
	/// Ignored while the browser is inactive or unless loading ended in Precached; only the first
	/// matching entry is rebuilt.
	/// </summary>
	private void WorldInfoPrecached(WorldInfo info)
	{
		if (base.gameObject.activeInHierarchy && info.precacheMetadataState == WorldInfo.PrecacheState.Precached)
		{
			for (int i = 0; i < previewObjs.Count; i++)
			{
				if (previewObjs[i].worldInfo == info)
				{
					SetupPreviewObject(i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// If the precache state changed since the last setup, the old object is destroyed so the right
	/// template is re-instantiated: the loading one while loading, otherwise the preview one. Item
	/// data is written only on creation or when unlocks are dirty.
	/// </summary>
	private void SetupPreviewObject(int worldIndex)
	{
		if (worldIndex >= previewObjs.Count)
		{
			Debug.LogError("SetupPreviewObject called out of bounds!");
			return;
		}
		WorldInfo worldInfo = previewObjs[worldIndex].worldInfo;
		if (previewObjs[worldIndex].worldInfo == null)
		{
			Debug.LogError("SetupPreviewObject called with no worldInfo");
			return;
		}
		WorldPreviewObject worldPreviewObject = previewObjs[worldIndex];
		bool precacheStateUnchanged = worldPreviewObject.currentPrecacheState == worldInfo.precacheMetadataState;
		if (!precacheStateUnchanged && worldPreviewObject.previewGameObject != null)
		{
			Object.Destroy(worldPreviewObject.previewGameObject);
			worldPreviewObject.previewGameObject = null;
		}
		bool isLoading = worldInfo.precacheMetadataState == WorldInfo.PrecacheState.Loading;
		bool isLocked = !GameUtilities.WorldIsUnlocked(worldInfo);
		bool createdNew = false;
		if (isLoading)
		{
			if (worldPreviewObject.previewGameObject == null)
			{
				worldPreviewObject.previewGameObject = Object.Instantiate(loadingPreviewPrefab);
				createdNew = true;
			}
		}
		else
		{
			if (worldPreviewObject.previewGameObject == null)
			{
				worldPreviewObject.previewGameObject = Object.Instantiate(previewPrefab);
				createdNew = true;
			}
			if (bWorldListUnlocksDirty || createdNew)
			{
				System.Collections.Hashtable table = new System.Collections.Hashtable();
				table.Add("texture", worldInfo.previewTexture);
				table.Add("name", worldInfo.name);
				table.Add("author", "loading..");
				table.Add("description", worldInfo.description);
				table.Add("lockicon", false);
				System.Collections.Hashtable itemData = table;
				// The rating shows only for rated, non-built-in worlds outside the level editor;
				// e.g. 4.256 shows as "4.26".
				if (worldInfo.rating >= 0f && !worldInfo.IsBuiltInWorld() && NGUIManager.Instance().screen_Worlds.Mode != WorldBrowseMode.LevelEditor)
				{
					itemData["description"] = StringManager.GetString("menuPlay_rating") + ": " + string.Format("{0:0.00}", worldInfo.rating) + "\n" + worldInfo.description;
				}
				if (!worldInfo.IsBuiltInWorld() && NGUIManager.Instance().screen_Worlds.Mode != WorldBrowseMode.LevelEditor)
				{
					itemData.Add("createdby", true);
					itemData["author"] = worldInfo.author;
				}
				else
				{
					itemData["author"] = false;
				}
				itemData.Add("showBadge", ShouldShowNewBadge(worldInfo));
				// For locked worlds the whole table is replaced, hiding name, texture and rating
				// behind the lock icon. A nonzero requiredItemID gives a message with the level
				// that unlocks the item.
				if (isLocked)
				{
					string lockedDescription = StringManager.GetString("menuLocked_details");
					if (worldInfo.requiredItemID != 0)
					{
						lockedDescription = string.Format(StringManager.GetString("menuLocked_level"), GameState.Instance().mStatsLogic.GetLevelToUnlockItem(worldInfo.requiredItemID));
					}
					table = new System.Collections.Hashtable();
					table.Add("texture", null);
					table.Add("name", StringManager.GetString("menuLocked"));
					table.Add("author", string.Empty);
					table.Add("description", lockedDescription);
					table.Add("lockicon", true);
					table.Add("showBadge", false);
					itemData = table;
				}
				NGUI_ListPopulator.SetupPrefabInstanceWithItemData(itemData, itemLookup, worldPreviewObject.previewGameObject);
			}
		}
		worldPreviewObject.currentPrecacheState = worldInfo.precacheMetadataState;
		GameObject previewObject = worldPreviewObject.previewGameObject;
		// Only fresh instances are named, parented and reset, and the name keeps the index at
		// creation.
		if (createdNew)
		{
			previewObject.name = worldIndex.ToString();
			previewObject.transform.parent = previewObjRoot.transform;
			previewObject.transform.localRotation = Quaternion.identity;
			previewObject.transform.localScale = Vector3.one;
		}
		// Placed by the current list index on every setup, so removing an earlier world moves
		// later previews into their new slots.
		previewObject.transform.localPosition = new Vector3((float)worldIndex * previewObjectSpacing, 0f, 0f);
		// Only the selection and its direct neighbours stay active; e.g. selection 3 shows 2, 3
		// and 4.
		bool isNearSelection = Mathf.Abs(selectedWorldIndex - worldIndex) < 2;
		previewObject.SetActive(isNearSelection);
	}

	/// <summary>
	/// Each frame covers 10 × deltaTime of the remaining gap and snaps within 1 unit, so the ease
	/// finishes instead of creeping.
	/// </summary>
	private void Update()
	{
		if (targetSelectorOffset != previewObjRoot.transform.localPosition)
		{
			Vector3 newOffset = Vector3.Lerp(previewObjRoot.transform.localPosition, targetSelectorOffset, Time.deltaTime * 10f);
			if ((targetSelectorOffset - newOffset).magnitude < 1f)
			{
				newOffset = targetSelectorOffset;
			}
			previewObjRoot.transform.localPosition = newOffset;
		}
	}

	/// <summary>
	/// At either end the clamped index is unchanged, so nothing is reselected and the listener
	/// isn't notified.
	/// </summary>
	public void TryUpdateSelection(int indexDelta)
	{
		if (previewObjs.Count == 0)
		{
			return;
		}
		int newIndex = Mathf.Clamp(selectedWorldIndex + indexDelta, 0, previewObjs.Count - 1);
		if (newIndex != selectedWorldIndex)
		{
			selectedWorldIndex = newIndex;
			SelectWorldAtIndex(selectedWorldIndex);
		}
	}

	public void OnWorld_Next()
	{
		TryUpdateSelection(1);
	}

	public void OnWorld_Prev()
	{
		TryUpdateSelection(-1);
	}

	public void UpdateOffset(Vector3 offset)
	{
		targetSelectorOffset = desiredOffset + offset;
	}

	public static string GetSaveKeyForLevelName(string name)
	{
		return "HasPlayed_" + name;
	}

	public static string GetSaveKeyForLevel(WorldInfo world)
	{
		string worldPlayedSaveKey = Platform.GetWorldPlayedSaveKey(world);
		return GetSaveKeyForLevelName(worldPlayedSaveKey);
	}

	public void TrySelectWorldInfo(WorldInfo info)
	{
		int index = FindWorldPreviewIndex(info);
		if (index >= 0)
		{
			SelectWorldAtIndex(index);
		}
	}
}
