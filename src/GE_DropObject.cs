/*
 * An event that drops its source object: Execute reuses the source's DropObjectHelper or adds one,
 * hands this event with its addParentVelocityFactor and gravityScale to DoDrop, then yields one
 * frame at a time until IsMoving is false, so the sequence waits for the landing.
 */
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class GE_DropObject : GameEventBase
{
	[XmlAttribute("addParentVelocityFactor")]
	public float addParentVelocityFactor;

	[XmlAttribute("gravityScale")]
	public float gravityScale = 1f;

	/// <summary>
	/// Drops the source object and waits until it has landed.
	/// </summary>
	public override IEnumerator Execute(SpawnObjectScriptBase source, int contextID)
	{
		DropObjectHelper helper = source.GetComponent<DropObjectHelper>();
		if (!helper)
		{
			helper = source.gameObject.AddComponent<DropObjectHelper>();
		}
		helper.DoDrop(this);
		while (helper.IsMoving())
		{
			yield return null;
		}
	}
}
