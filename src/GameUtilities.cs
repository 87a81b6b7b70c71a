using UnityEngine;

public static class GameUtilities
{
	public const string SAVEKEY_PLAYER_LEVEL = "PlayerLevel";

	/// <summary>
	/// A world that needs no item is always open; otherwise the player's saved level must reach the
	/// level that unlocks its item.
	/// </summary>
	public static bool WorldIsUnlocked(WorldInfo world)
	{
		if (world.requiredItemID == ItemID.Undefined)
		{
			return true;
		}
		return SaveGame.GetInt(SAVEKEY_PLAYER_LEVEL) >= GameState.Instance().mStatsLogic.GetLevelToUnlockItem(world.requiredItemID);
	}
}
