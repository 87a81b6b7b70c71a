using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a list with one row per data item, made from a row prefab; each lookup ties a data key to a
/// child of the row.
/// </summary>
public class NGUI_ListPopulator : MonoBehaviour
{
	[Serializable]
	public class ListItemLookup
	{
		public string key;
		// Found by name at any depth under the row; empty means the row itself.
		public string childName;
	}

	// Must not be a child of this list: every child of the list is a row.
	public GameObject rowPrefab;

	public ListItemLookup[] lookup;

	/// <summary>
	/// Replaces the old rows at once (so childCount is right straight after), names the new rows
	/// "0", "1", ... by index.
	/// </summary>
	public void SetListData(List<Hashtable> data)
	{
		SetupPrefab(rowPrefab, lookup);
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(transform.GetChild(i).gameObject);
		}
		for (int j = 0; j < data.Count; j++)
		{
			GameObject row = Instantiate(rowPrefab);
			row.name = j.ToString();
			row.transform.parent = transform;
			row.transform.localPosition = Vector3.zero;
			row.transform.localRotation = Quaternion.identity;
			row.transform.localScale = Vector3.one;
			row.SetActive(true);
			SetupPrefabInstanceWithItemData(data[j], lookup, row);
		}
	}

	/// <summary>
	/// The template itself is hidden; copies are shown as they are placed.
	/// </summary>
	public static void SetupPrefab(GameObject prefab, ListItemLookup[] lookup)
	{
		prefab.SetActive(false);
	}

	/// <summary>
	/// Fills each looked-up child by the value's type: a string sets its label, a Texture its
	/// texture, a bool shows or hides it, a VoidDelegate becomes its click handler; null empties a
	/// label or texture. Keys missing from the data leave their child as it is.
	/// </summary>
	public static void SetupPrefabInstanceWithItemData(Hashtable itemData, ListItemLookup[] lookup, GameObject instance)
	{
		foreach (ListItemLookup item in lookup)
		{
			if (!itemData.ContainsKey(item.key))
			{
				continue;
			}
			Transform child = string.IsNullOrEmpty(item.childName) ? instance.transform : FindChild(instance.transform, item.childName);
			object value = itemData[item.key];
			if (value is bool)
			{
				child.gameObject.SetActive((bool)value);
			}
			else if (value is UIEventListener.VoidDelegate)
			{
				UIEventListener.Get(child.gameObject).onClick = (UIEventListener.VoidDelegate)value;
			}
			else if (value is Texture)
			{
				child.GetComponent<UITexture>().mainTexture = (Texture)value;
			}
			else
			{
				// A string (or null) goes to the child's label; a child without one (e.g. an image
				// shown by URL) keeps its content, except that null clears a texture.
				UILabel label = child.GetComponent<UILabel>();
				UITexture texture = child.GetComponent<UITexture>();
				if (label != null)
				{
					label.text = (string)value ?? string.Empty;
				}
				else if (value == null && texture != null)
				{
					texture.mainTexture = null;
				}
			}
		}
	}

	private static Transform FindChild(Transform parent, string childName)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == childName)
			{
				return child;
			}
			Transform found = FindChild(child, childName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
