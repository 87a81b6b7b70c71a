using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The scene's root: holds the game's parts and runs the start-up.
/// </summary>
public class GameState : MonoBehaviour
{
	public Player mPlayer;
	public WorldSpawnManager spawnManager;
	public SunPivot sunPivot;
	public GameOptions mOptions;
	public CurrentGameState mCurrentState = CurrentGameState.GS_Unititialized;
	public AudioClip mAudio_GameOver;
	public Transform mPlayerStartPoint;
	public GameEventAssetLibrary mAssetLibrary;
	public WorldDefinition worldDef;
	public Transform persistentObjectRoot;
	public StatsLogic mStatsLogic;
	public MusicGenerator mMusic;

	public bool bFinishedVersionCheck = false;
	public bool bNewVersionAvailable = false;

	public static string VersionString = "1.0.0";
	public static int LAYER_BUILDINGS = 8;

	static GameState instance;

	public static GameState Instance()
	{
		if (instance == null)
			instance = FindObjectOfType<GameState>();
		return instance;
	}

	public static string GetSkuCode()
	{
		return "PC";
	}

	public WorldSpawnManager SpawnManager()
	{
		return spawnManager;
	}

	public void SetGameState(CurrentGameState state)
	{
		mCurrentState = state;
		if (mMusic != null)
			mMusic.SetGameState(state);
	}

	void Start()
	{
		StartCoroutine(StartUp());
	}

	IEnumerator StartUp()
	{
		if (mOptions == null)
			mOptions = new GameOptions();
		if (mStatsLogic == null)
			mStatsLogic = new StatsLogic();

		Platform.instance = new LocalPlatform();
		Platform.instance.Init();

		yield return StartCoroutine(Platform.instance.DoLoadLocal(SaveGame.Load));
		// A reset save is written back at once, so the next start finds the current version.
		if (SaveGame.saveVersionWasReset)
			SaveGame.Save();
		mOptions.Load();
		RTSInput.Load();

		yield return StartCoroutine(Platform.instance.SignIn());

		SetGameState(CurrentGameState.GS_LaunchScreen);
		NGUIScreen_Launch launchScreen = NGUIManager.Instance().screen_Launch;
		launchScreen.DoStartupInit();
		// The splash screen shows from the next frame; it stays up a moment before it fades.
		yield return new WaitForSeconds(1.0f);
		// The menu is built on login, so the fade's auto-select finds its first button.
		launchScreen.LoginFinished();
		launchScreen.FadeOutSplashScreen();
	}

	/// <summary>
	/// Learns the latest version from the platform's server info; bFinishedVersionCheck is set at
	/// the end whether or not the server info could be read.
	/// </summary>
	public IEnumerator CheckForGameUpdate()
	{
		bFinishedVersionCheck = false;
		bNewVersionAvailable = false;
		yield return StartCoroutine(Platform.instance.GetServerInfo(
			delegate(CurrentServerInfo info)
			{
				Version latest;
				bNewVersionAvailable = Version.TryParse(info.latestVersion, out latest) && latest > new Version(VersionString);
			},
			delegate(string message)
			{
				Debug.LogWarning("Version check failed: " + message);
			}));
		bFinishedVersionCheck = true;
	}
}
