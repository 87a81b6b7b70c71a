/*
 * Game event that shows the text and the subtext as two sky messages at the source object's
 * position through the player. Each created message is parented to the source so it follows it.
 * Without a player nothing is shown, and Execute ends in the same frame; OnGUI edits both strings.
 */
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class GE_3DText : GameEventBase
{
	[XmlAttribute("text")]
	public string text = string.Empty;

	[XmlAttribute("subtext")]
	public string subtext = string.Empty;

	public override IEnumerator Execute(SpawnObjectScriptBase source, int contextID)
	{
		GameObject objectOwner = source.gameObject;
		if (!objectOwner)
		{
			Debug.Log("Couldn't spawn 3D Text in game event because there was no source object.");
		}
		else
		{
			GameState gs = GameState.Instance();
			Player player = gs.mPlayer;
			Vector3 sourcePos = objectOwner.transform.position;
			if ((bool)player)
			{
				GameObject textObject = player.AddSkyMessage(text, -1f, 0f, 1f, sourcePos);
				if ((bool)textObject)
				{
					textObject.transform.parent = objectOwner.transform;
				}
				textObject = player.AddSkyMessage(subtext, -1f, 0f, 1f, sourcePos);
				if ((bool)textObject)
				{
					textObject.transform.parent = objectOwner.transform;
				}
			}
		}
		yield break;
	}

	public override void OnGUI()
	{
		base.OnGUI();
		GameEventEditor.DrawHeaderTitle("Text Parameters");
		GameEventEditor.DoGUIString("Text:", ref text);
		GameEventEditor.DoGUIString("Subtext:", ref subtext);
	}
}
