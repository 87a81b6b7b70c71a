using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out world objects by class index (the index into the world's ObjectDefinitions), reusing
/// recycled ones before copying the class's template.
/// </summary>
public class WorldSpawnManager : MonoBehaviour
{
	public static string TAG_BUILDINGS = "Buildings";
	public static string TAG_DELETE_ME = "DeleteMe";

	// The chunk (player x / grid size) where the current stage starts; the round sets it.
	public int stageStartChunk;

	private Dictionary<int, Stack<SpawnObjectScriptBase>> mBuckets = new Dictionary<int, Stack<SpawnObjectScriptBase>>();
	private int mSpawnCount;

	/// <summary>
	/// Places and activates an object of the class, then starts its event sequences.
	/// </summary>
	public SpawnObjectScriptBase GetBuildingFromBucket(int classIdx, Vector3 position, Quaternion rotation, bool b)
	{
		SpawnObjectScriptBase building = null;
		Stack<SpawnObjectScriptBase> bucket;
		// Pooled objects destroyed since they were recycled are skipped.
		while (!building && mBuckets.TryGetValue(classIdx, out bucket) && bucket.Count > 0)
		{
			building = bucket.Pop();
		}
		if (!building)
		{
			GameObject template = GameState.Instance().worldDef.ObjectDefinitions[classIdx].prefab;
			building = ((GameObject)Object.Instantiate(template, position, rotation)).GetComponent<SpawnObjectScriptBase>();
		}
		building.myTransform.parent = null;
		building.myTransform.position = position;
		building.myTransform.rotation = rotation;
		building.recycled = false;
		building.gameObject.SetActive(true);
		building.RunGameEvents(++mSpawnCount);
		return building;
	}

	public void RecycleBuildingIntoBucket(SpawnObjectScriptBase building, int classIdx, bool b)
	{
		building.gameObject.SetActive(false);
		building.transform.parent = transform;
		building.recycled = true;
		Stack<SpawnObjectScriptBase> bucket;
		if (!mBuckets.TryGetValue(classIdx, out bucket))
		{
			bucket = new Stack<SpawnObjectScriptBase>();
			mBuckets.Add(classIdx, bucket);
		}
		bucket.Push(building);
	}

	public float GridSize()
	{
		return SpawnPatternUtils.mGridSize;
	}

	/// <summary>
	/// Chunks the player is past the current stage's start: negative before it.
	/// </summary>
	public int GetStageGridProgress()
	{
		Player player = GameState.Instance().mPlayer;
		return (int)(player.transform.position.x / GridSize()) - stageStartChunk;
	}
}
