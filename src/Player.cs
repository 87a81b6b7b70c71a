using System.Collections;
using UnityEngine;

/// <summary>
/// The player's ship. Its object needs a CharacterController: its velocity is read by the music
/// and by the events that predict where the player will be.
/// </summary>
public class Player : MonoBehaviour
{
	// The current stage, set by the round.
	public int mStage;

	// The message shown to the player; also written to mMessageLabel when one is set.
	public string mPlayerMessage = string.Empty;
	public UILabel mMessageLabel;

	// Makes a text object at the position.
	public GameObject AddSkyMessage(string text, float a, float b, float c, Vector3 position)
	{
		GameObject textObject = new GameObject("SkyMessage");
		textObject.transform.position = position;
		textObject.AddComponent<TextMesh>().text = text;
		return textObject;
	}

	public void SetPlayerMessage(string message, float a, int b)
	{
		mPlayerMessage = message;
		if (mMessageLabel)
		{
			mMessageLabel.text = message;
		}
	}

	// Shows the stage message when the player reaches the stage start.
	public void BeginStageMessage(float timeToStageStart)
	{
		StopCoroutine("ShowStageMessage");
		StartCoroutine("ShowStageMessage", timeToStageStart);
	}

	private IEnumerator ShowStageMessage(float timeToStageStart)
	{
		yield return new WaitForSeconds(timeToStageStart);
		SetPlayerMessage("Stage " + (mStage + 1), -1f, 0);
	}

	public int Stage()
	{
		return mStage;
	}

	// The world's top speed, raised by speedIncreasePerRegion (a fraction) for each stage passed.
	public float CurrentMaxSpeed()
	{
		PlayerDefinition playerDef = GameState.Instance().worldDef.playerDef;
		return playerDef.maxSpeed * (1f + playerDef.speedIncreasePerRegion * mStage);
	}
}
