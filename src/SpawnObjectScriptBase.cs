using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script on every spawned world object. classIdx is the index of the object's definition in the
/// world's ObjectDefinitions; its GameEventName names the event sequence the object runs each time
/// the spawn manager hands it out.
/// </summary>
public class SpawnObjectScriptBase : MonoBehaviour
{
	public int classIdx = -1;
	public bool recycled;
	public Transform myTransform;
	public SpawnObjectScriptBase[] childSpawnables;
	public bool bIsDynamic;
	public float complexity;
	public bool bCombineChildren;

	public SpawnObjectSerializedInfo primitiveData;

	public SpawnObjectSerializedInfo GetPrimitiveData()
	{
		return primitiveData;
	}

	public void SetPrimitiveData(SpawnObjectSerializedInfo data)
	{
		primitiveData = data;
	}

	// Scripts with their own primitive data apply it here; the base has none to apply.
	public virtual void DataChanged()
	{
	}

	public bool IsDynamic()
	{
		return bIsDynamic;
	}

	public void SetupSpawnable()
	{
		myTransform = transform;
	}

	/// <summary>
	/// Starts the event sequence of this object and of its child objects. Each event's Execute
	/// starts only when the one before it has ended.
	/// </summary>
	public void RunGameEvents(int contextID)
	{
		WorldDefinition worldDef = GameState.Instance().worldDef;
		if (classIdx >= 0 && classIdx < worldDef.ObjectDefinitions.Count)
		{
			List<GameEventBase> events = worldDef.gameEvents.FindSequence(worldDef.ObjectDefinitions[classIdx].GameEventName);
			if (events != null)
			{
				StartCoroutine(RunEventSequence(events, contextID));
			}
		}
		if (childSpawnables != null)
		{
			for (int i = 0; i < childSpawnables.Length; i++)
			{
				// A child that was dropped or recycled away from this object no longer belongs to it.
				if (childSpawnables[i] && childSpawnables[i].myTransform.parent == myTransform)
				{
					childSpawnables[i].RunGameEvents(contextID);
				}
			}
		}
	}

	private IEnumerator RunEventSequence(List<GameEventBase> events, int contextID)
	{
		for (int i = 0; i < events.Count; i++)
		{
			yield return StartCoroutine(events[i].Execute(this, contextID));
		}
	}
}
