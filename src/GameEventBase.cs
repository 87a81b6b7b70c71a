/*
 * The base of the world's events: Execute is the coroutine a sequence runs, and here it ends at
 * once, while OnGUI draws the type name as a header. Subclasses turn a GameObjectLink into an
 * object with FindObjectFromLink and can estimate the player's next x with PredictPlayerPostion.
 */
using System.Collections;
using UnityEngine;

public class GameEventBase
{
	public virtual IEnumerator Execute(SpawnObjectScriptBase source, int contextID)
	{
		yield break;
	}

	public virtual void OnGUI()
	{
		GameEventEditor.DrawHeaderTitle(GetType().Name);
	}

	protected GameObject FindObjectFromLink(GameObjectLink link, GameObject sourceObject, int contextID)
	{
		switch (link.type)
		{
		case GameObjectType.Player:
			Player player = GameState.Instance().mPlayer;
			return player ? player.gameObject : null;
		case GameObjectType.MainCamera:
			return Camera.main ? Camera.main.gameObject : null;
		case GameObjectType.NamedObject:
			return GameObject.Find(link.name);
		case GameObjectType.EventSource:
			return sourceObject;
		}
		// None, or any type not handled above, gives null.
		return null;
	}

	// The player's x one frame ahead at its current velocity.
	protected float PredictPlayerPostion(Player player)
	{
		CharacterController controller = player.GetComponent<CharacterController>();
		float velocityX = controller ? controller.velocity.x : 0f;
		// For example, x = 10, velocity.x = 30 and a frame time of 1/60 s give 10.5; with no
		// controller the result is x itself.
		return player.transform.position.x + velocityX * Time.deltaTime;
	}
}
