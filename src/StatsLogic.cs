using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StatsLogic
{
	// Resources/ItemUnlockLevels.txt: one "ItemID level" pair a line.
	private const string UNLOCK_LEVELS_RESOURCE = "ItemUnlockLevels";

	private Dictionary<ItemID, int> levelToUnlockItem;

	/// <summary>
	/// Read from the data file on first use; an item the file does not list throws.
	/// </summary>
	public int GetLevelToUnlockItem(ItemID item)
	{
		if (levelToUnlockItem == null)
		{
			levelToUnlockItem = new Dictionary<ItemID, int>();
			TextAsset data = (TextAsset)Resources.Load(UNLOCK_LEVELS_RESOURCE);
			foreach (string line in data.text.Split('\n'))
			{
				string[] parts = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 2)
				{
					levelToUnlockItem[(ItemID)Enum.Parse(typeof(ItemID), parts[0])] = int.Parse(parts[1]);
				}
			}
		}
		return levelToUnlockItem[item];
	}
}
