using UnityEngine;

/// <summary>
/// The options screen; the game is in GS_Options while it is shown (the music plays the menu loop).
/// </summary>
public class NGUIScreen_Options : NGUIScreen_Base
{
	public override void OnEnable()
	{
		if (Game())
		{
			Game().SetGameState(CurrentGameState.GS_Options);
		}
		base.OnEnable();
	}

	private void OnDisable()
	{
		if (Game())
		{
			Game().SetGameState(CurrentGameState.GS_LaunchScreen);
		}
	}
}
