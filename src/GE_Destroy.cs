/*
 * Game event that removes the object that a link resolves to, relative to the source and context.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GE_Destroy : GameEventBase
{
	public GameObjectLink objectToDelete = new GameObjectLink();

	public override IEnumerator Execute(SpawnObjectScriptBase source, int contextID)
	{
		GameObject sourceObject = source.gameObject;
		GameObject target = FindObjectFromLink(objectToDelete, sourceObject, contextID);
		if ((bool)target)
		{
			SpawnObjectScriptBase spawnObject = target.GetComponent<SpawnObjectScriptBase>();
			// A spawned object with a class index that isn't recycled yet goes back to the spawn
			// manager's bucket. A spawned object failing those checks is left alone. Any other
			// object is destroyed immediately.
			if ((bool)spawnObject)
			{
				WorldSpawnManager spawnManager = GameState.Instance().spawnManager;
				if ((bool)spawnManager && spawnObject.classIdx >= 0 && !spawnObject.recycled)
				{
					spawnManager.RecycleBuildingIntoBucket(spawnObject, spawnObject.classIdx, true);
				}
			}
			else
			{
				Object.DestroyImmediate(target);
			}
		}
		else
		{
			Debug.Log("GE_Destroy passed null object");
		}
		yield return null;
	}

	public override void OnGUI()
	{
		base.OnGUI();
		GameEventEditor.DrawHeaderTitle("Destroy Parameters");
		GameEventEditor.DoGUIGameObjectLink("Object To Delete:", ref objectToDelete);
	}
}
