using UnityEngine;

/// <summary>
/// The HUD's static helpers that the menus call.
/// </summary>
public static class RaceTheSunHUD
{
#if DEMO_BUILD
	const bool DEMO = true;
#else
	const bool DEMO = false;
#endif

	/// <summary>
	/// A demo build is compiled with DEMO_BUILD defined.
	/// </summary>
	public static bool IsDemo()
	{
		return DEMO;
	}

	public static void DoOpenURL(string url)
	{
		Application.OpenURL(url);
	}
}
