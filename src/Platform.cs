using UnityEngine;
using System;

/// <summary>
/// The platform service that start-up made, for the calls the game makes statically.
/// </summary>
public static class Platform
{
	public static IPlatform instance;

	/// <summary>
	/// False also before start-up has made the platform.
	/// </summary>
	public static bool IsInitialized()
	{
		return instance != null && instance.IsInitialized();
	}

	public static bool? IsSignedIn()
	{
		return instance.IsSignedIn();
	}

	public static bool SupportsLatestNews()
	{
		return instance.SupportsLatestNews();
	}

	public static string GetStatusMessage()
	{
		return instance.GetStatusMessage();
	}

	public static void OnProfileClicked(GameObject gobj)
	{
		instance.OnProfileClicked(gobj);
	}

	public static string GetWorldPlayedSaveKey(WorldInfo info)
	{
		return instance.GetWorldPlayedSaveKey(info);
	}

	/// <summary>
	/// Starts the platform's precache as a coroutine on GameState, so callers may drop the result.
	/// </summary>
	public static Coroutine PrecacheWorldInfoDetails(WorldInfo info, Action<WorldInfo> onComplete = null)
	{
		return GameState.Instance().StartCoroutine(instance.PrecacheWorldInfoDetails(info, onComplete));
	}
}
