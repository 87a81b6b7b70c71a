/*
 * Game event whose Execute coroutine waits until a condition chosen by delayType holds. The
 * conditions are a fixed number of seconds, the source's x lying less than delayTime ahead of the
 * predicted player x, or the player's predicted time to reach it at current max speed falling
 * under delayTime. OnGUI picks the type and relabels the single delayTime field to match.
 */
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class GE_Delay : GameEventBase
{
	public enum DelayType
	{
		Seconds = 0,
		PlayerDistance_X_LessThan = 1,
		PlayerTimeToPass_LessThan = 2
	}

	[XmlAttribute("delayTime")]
	public float delayTime;

	[XmlAttribute("delayType")]
	public DelayType delayType;

	public override IEnumerator Execute(SpawnObjectScriptBase source, int contextID)
	{
		float delay = delayTime;
		Player player = GameState.Instance().mPlayer;
		Transform objectTransform = source.myTransform;
		switch (delayType)
		{
		case DelayType.Seconds:
			yield return new WaitForSeconds(delay);
			break;
		case DelayType.PlayerDistance_X_LessThan:
		{
			while (objectTransform.position.x - PredictPlayerPostion(player) >= delay)
			{
				yield return null;
			}
			break;
		}
		case DelayType.PlayerTimeToPass_LessThan:
		{
			while ((bool)player)
			{
				float predictedPlayerPosition = PredictPlayerPostion(player);
				float distToPlayer = objectTransform.position.x - predictedPlayerPosition;
				float maxSpeed = player.CurrentMaxSpeed();
				// Speeds at or below 0.01 never end the wait, so tiny speeds produce no huge
				// estimate. For example, 30 units at speed 20 gives 1.5 s, which ends a 2 s delay.
				if (maxSpeed > 0.01f && distToPlayer / maxSpeed < delay)
				{
					break;
				}
				yield return null;
			}
			break;
		}
		}
	}

	public override void OnGUI()
	{
		base.OnGUI();
		GameEventEditor.DrawHeaderTitle("Delay Parameters");
		int mSelection = (int)delayType;
		GameEventEditor.DoGUIEnum("Delay Type:", ref mSelection, typeof(DelayType));
		delayType = (DelayType)mSelection;
		string label = string.Empty;
		switch (delayType)
		{
		case DelayType.Seconds:
			label = "Delay Time(Seconds):";
			break;
		case DelayType.PlayerDistance_X_LessThan:
			label = "Player Distance Less Than:";
			break;
		case DelayType.PlayerTimeToPass_LessThan:
			label = "Player Time To Impact:";
			break;
		}
		GameEventEditor.DoGUIFloat(label, ref delayTime, this);
	}
}
