using UnityEngine;
using System.Collections;

/// <summary>
/// Drives music on two sources: source (index 1) for looping tracks and source2 (index 2) for
/// one-shots; Init must run before any playback method.
/// </summary>
public class MusicGenerator : MonoBehaviour
{
	public AudioClip IntroTrack;				// played on title screen
	public AudioClip menuLoopSound;				// played on options menu
	public AudioClip PostStageTrack;			// played between stages
	public AudioClip PreRoundTrack;				// played after beginning of round, frozen at round start
	public int NoteSequenceLength;				// with ChunkSubdivision determines period of base tone alternation
	public int ChunkSubdivisions;				// chunks used to determine play notes
	public int RandomNoteFrequency;				// chance one is played, lower values more frequent, all notes rest at Frequency 1
	public bool DebugDisplay = false;			

	// audio clips for the procedural noises
	AudioClip[] ProceduralToneSequence;			// base tones

	int CurrentStage = 0;
	int BeatCount = 0;
	bool initialized = false;
	AudioSource source;
	bool source1Paused = false;
	AudioSource source2;
	bool source2Paused = false;

	WorldSpawnManager mSpawnManager;
	Vector3 mLastPlayerPos;

	public StageMelodyInfo[] allStageMelodyInfo;
	public AudioClip mSundownMusic;
	public float mSunDownMusicSunAngle;

	public float DefaultMusicVolume = 0.4f;
	public float UserMusicVolume = 1.0f;

	public float SFXVolume = 1.0f; //this is relative

	private float MusicVolumeTarget1 = 1.0f;
	private float MusicVolumeTarget2 = 1.0f;

	private bool bSundownMusic = false;

	public void Init()
	{
		// Guard keeps repeated Init calls from adding more AudioSource components.
		if (!initialized)
		{
			// create two sources so we can switch them off for gameplay
			source = gameObject.AddComponent<AudioSource>();
			source2 = gameObject.AddComponent<AudioSource>();
			source.priority = 0;
			source2.priority = 0;
			// Music ignores listener volume because SetSfxVolume drives AudioListener.volume for
			// effects.
			source.ignoreListenerVolume = true;
			source2.ignoreListenerVolume = true;

			GameOptions options = GameState.Instance().mOptions;
			SetMusicVolume(options.mMusicVolume);
			SetSfxVolume(options.mSfXVolume);

			initialized = true;
		}
	}

	public void SetGameState(CurrentGameState state)
	{
		Init();

		// these are for the options menu music
		if (state == CurrentGameState.GS_Options)
		{
			source.clip = menuLoopSound;
			MusicVolumeTarget1 = 0.0f;
			UpdateSourceVolumes();
			source.loop = true;
			source.Play();
			FadeMusic(0.2f, 5.0f,1);
		}

		// Any state other than playing or game over fades both channels to silence over half a
		// second.
		if (state != CurrentGameState.GS_Playing && state != CurrentGameState.GS_GameOver)
		{
			FadeMusic(0.0f, 0.5f, 2);
			FadeMusic(0.0f, 0.5f,1);
		}
	}

	public void Destroy()
	{
		StopAll();
		Object.Destroy(gameObject);
	}

	public void StopAll()
	{
		if (source.isPlaying == true)
		{
			source.Stop();
		}
		if (source2.isPlaying == true)
		{
			source2.Stop();
		}
		StopAllCoroutines();
	}

	public void NotifySunAngle(float angle)
	{
		// if we hit mSunDownMusicSunAngle, and we aren't already playing the song,
		// transition
		if (!bSundownMusic && angle > mSunDownMusicSunAngle && source.clip != mSundownMusic)
		{
			bSundownMusic = true;
			StartCoroutine(TransitionToSunDown());
		}
	}

	IEnumerator TransitionToSunDown()
	{
		// fade out music
		FadeMusic(0f,1.0f);
		FadeMusic(0f,1.0f,2);

		yield return new WaitForSeconds(1.0f); // wait to start playing

		source.clip = mSundownMusic;
		source.Play();

		FadeMusic(1f,1.0f);
	}

	void Update()
	{
		if (mSpawnManager)
		{
			Player player = GameState.Instance().mPlayer;
			if (!player)
			{
				return;
			}

			float gridSize = SpawnPatternUtils.mGridSize;
			int currentChunk = (int)(player.transform.position.x/gridSize);

			float chunkStart = currentChunk * gridSize;

			ProcessPlayerMovement(mLastPlayerPos, player.transform.position, (player.transform.position.x-chunkStart), gridSize);
			mLastPlayerPos = player.transform.position;
		}
	}

	void UpdateSourceVolumes()
	{
		source.volume = MusicVolumeTarget1 * UserMusicVolume * DefaultMusicVolume;
		source2.volume = MusicVolumeTarget2 * UserMusicVolume * DefaultMusicVolume;
	}

	void FadeMusic(float targetVolume, float fadeTime, int sourceIndex = 1)
	{
		// start a coroutine that will lerp the global music volume to targetVolume over fadeTime seconds
		StartCoroutine(FadeMusicInternal(targetVolume, fadeTime, sourceIndex));
	}

	IEnumerator FadeMusicInternal(float targetVolume, float fadeTime, int sourceIndex)
	{
		// The fade starts from the current target, so overlapping fades on one channel fight each
		// frame.
		float start = MusicVolumeTarget1;
		if (sourceIndex == 2)
		{
			start = MusicVolumeTarget2;
		}

		float timeLeft = fadeTime;
		while (timeLeft > 0)
		{
			timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);

			// calculate volume as a lerp
			float volume = Mathf.Lerp(start, targetVolume, (fadeTime - timeLeft) / fadeTime);

			if (sourceIndex == 1)
			{
				MusicVolumeTarget1 = volume;
			}
			else
			{
				MusicVolumeTarget2 = volume;
			}
			// Final volume is always MusicVolumeTarget times UserMusicVolume times
			// DefaultMusicVolume, e.g. 1 x 1 x 0.4 = 0.4.
			UpdateSourceVolumes();

			yield return new WaitForEndOfFrame();
		}

		// lazy fix - where for some reason the lerp didn`t finish at the target volume,
		// boost it manually here just to make sure the action is complete.
		if (sourceIndex == 1)
		{
			MusicVolumeTarget1 = targetVolume;
		}
		UpdateSourceVolumes();
	}

	///===========================================/////////////////////
	// called when a stage has been completed (stageNum is what was just completed)
	// -1 is called at the beginning of a run before stage 0
	public void EndStage(int stageNum)
	{
		if (stageNum == -1)
		{
			// re-initialize since proc gen music constantly stops/starts with game state that voids dynamic variables sometimes
			Init();
		}

		BeatCount = 0;

		// Started by name so it can be stopped by name.
		StartCoroutine("NextStageLogic", stageNum + 1);
	}

	IEnumerator NextStageLogic(int newStage)
	{
		WorldDefinition worldDef = WorldDef(); 
		// Waits for play state before touching the spawn manager or player.
		while (GameState.Instance().mCurrentState != CurrentGameState.GS_Playing)
		{
			yield return new WaitForEndOfFrame();
		}

		if (!mSpawnManager)
		{
			mSpawnManager = GameState.Instance().SpawnManager();
		}

		// kill any jump music roundue
		StopCoroutine("HandleJumpMusic");

		if (!worldDef.overrideMusic)
		{
			// Stage 0 gets no post-stage sting; only later stages do.
			if (PostStageTrack && newStage > 0 && !bSundownMusic)
			{
				FadeMusic(0.0f,1.0f,1);
				yield return new WaitForSeconds(0.5f); // wait to start playing
				MusicVolumeTarget2 = 1.0f;
				UpdateSourceVolumes();
				source2.PlayOneShot(PostStageTrack);
			}

			// this is the start of a run
			// play prepare your crew music
			// wait till the stage start threshold begins
			// start pre-stage loop
			yield return new WaitForSeconds(0.5f);

			Player p = GameState.Instance().mPlayer;
			if (!p)
			{
				yield break;
			}

			CharacterController cc = p.GetComponent<CharacterController>() as CharacterController;

			float gridSize = mSpawnManager.GridSize();

			// figure out how much distance until the end of the fixed area in a run (start of infinite area)
			if (PreRoundTrack)
			{
				float length = PreRoundTrack.length;
				// wait until player is close to the start
				while (GameState.Instance().mCurrentState == CurrentGameState.GS_Playing && cc != null)
				{
					float vel = cc.velocity.x;

					int currentChunk = (int)((p.transform.position.x) / gridSize);
					float chunkStart = currentChunk * gridSize;
					float distIntoChunk = p.transform.position.x - chunkStart;

					// can be negative
					int ChunksToStageStart = -(mSpawnManager.GetStageGridProgress());
					// Example: 2 chunks ahead, grid 10, 3 into the chunk gives 1 x 10 + 7 = 17
					// units.
					float distToStageStart = ((ChunksToStageStart-1) * gridSize) + (gridSize-distIntoChunk);
					// Zero or negative x velocity gives an infinite or negative time.
					float timeToStageStart = distToStageStart / vel;

					// Starts the pre-round track so it ends about when the player reaches the
					// stage start.
					if (timeToStageStart < length)
					{
						// play
						if (!bSundownMusic)
						{
							source.clip = PreRoundTrack;
							MusicVolumeTarget1 = 1.0f;
							UpdateSourceVolumes();
							source.loop = false;
							source.Play();
							UpdateSourceVolumes();
						}
						GameState.Instance().mPlayer.BeginStageMessage(timeToStageStart);

						break;
					}

					// Already past the start, so the track is not started late.
					if (distToStageStart < 0)
					{
						break;
					}

					yield return null;
				}
			}
		}
	}

	public void PlayerDied()
	{
		source.clip = GameState.Instance().mAudio_GameOver;
		source.loop = true;
		MusicVolumeTarget1 = 1.0f;
		UpdateSourceVolumes();
		source.Play();
	}

	///===========================================/////////////////////
	public void PlayerJumped()
	{
		// show some kind of muting
		if (!bSundownMusic)
		{
			FadeMusic(0.3f,0.5f,1);
			StartCoroutine("HandleJumpMusic");
		}
	}

	IEnumerator HandleJumpMusic()
	{
		Player p = GameState.Instance().mPlayer;

		yield return new WaitForSeconds(0.5f); // wait till takeoff
		// Holds the lowered volume until the player drops to height 10 or below.
		while (p.transform.position.y > 10.0f)
		{
			yield return null;
		}
		// A fade back up after death or leaving play is skipped.
		if (GameState.Instance().mCurrentState == CurrentGameState.GS_Playing)
		{
			FadeMusic(1.0f,0.5f,1);
		}
	}
	
	///===========================================/////////////////////
	//start looping the intro track
	public void StartRound()
	{
		bSundownMusic = false;
		mLastPlayerPos = GameState.Instance().mPlayerStartPoint.position;
		// default music behavior
		WorldDefinition worldDef = WorldDef();
		if (!worldDef.overrideMusic)
		{
			source.clip = IntroTrack;
			MusicVolumeTarget1 = 0.0f;
			UpdateSourceVolumes();
			source.loop = true;
			source.Play();
			FadeMusic(0.2f, 5.0f,1);

			// Fades the second source out while channel 1 fades in.
			FadeMusic(0f,1.0f,2);
		}
		else
		{
			MusicVolumeTarget1 = 0.0f;
			UpdateSourceVolumes();
			source.clip = GameState.Instance().mAssetLibrary.FindMusicClip(worldDef.overrideMusicId);
			source.loop = true;
			source.Play();

			FadeMusic(1.0f,2.0f);
		}
	}

	///===========================================/////////////////////
	public void PlayerStartedSpeedPowerup()
	{
	}

	///===========================================/////////////////////
	public void PlayerEndingSpeedPowerup()
	{
	}

	///===========================================/////////////////////
	public void ProcessPlayerMovement(Vector3 frameStartPos, Vector3 frameEndPos, float chunkStartDist, float chunkSize)
	{
		// distance is positive, so player has positive x velocity and crosses chunks in negative direction
		// chunkStartDist asserts which side they are on
		float subDivSize = chunkSize/ChunkSubdivisions;

		// Distances are measured along negative x; the sign change is the crossing test used
		// below.
		float playerStartDist = -frameStartPos.x - chunkStartDist;
		float playerEndDist = -frameEndPos.x - chunkStartDist;

		int chunkStart = (int)((playerStartDist/subDivSize));
		int chunkEnd = (int)((playerEndDist/subDivSize));

		// Truncation toward zero puts small negative and positive distances in bucket 0, so the
		// sign check catches that crossing.
		if (chunkStart != chunkEnd || playerStartDist < 0 && playerEndDist > 0)
		{
			PlayerPassedGridSubdivision(chunkEnd);
		}
	}

	public void SetMusicVolume(float v)
	{
		UserMusicVolume = v;
		UpdateSourceVolumes();
	}

	public void SetSfxVolume(float v)
	{
		// Effects are scaled to 75% of the user setting, e.g. 1.0 becomes 0.75.
		SFXVolume = v*0.75f;

		// hack for unity - change listener volume so UI sounds will adjust
		AudioListener.volume = SFXVolume;

		NGUITools.soundVolume = SFXVolume;
	}

	///===========================================/////////////////////
	public void PlayerPassedGridSubdivision(int subDiv)
	{
		WorldDefinition worldDef = WorldDef();

		// if we are overriding the behavior don't change it
		if (worldDef != null && worldDef.overrideMusic)
		{
			return;
		}

		// Fixed area is where this value is zero or above; generated area is negative.
		int ChunksToStageStart = mSpawnManager.GetStageGridProgress();

		if (GameState.Instance().mCurrentState != CurrentGameState.GS_Playing)
		{
			return;
		}
		int CurrentStageFromPlayer = GameState.Instance().mPlayer.Stage();

		// we must still be in the fixed area of the run, not generated
		if (ChunksToStageStart >= 0)
		{
			// 1 pattern cycle OR begin audio at stage start
			if ((ChunksToStageStart == 0 && !source.isPlaying) || (CurrentStage != CurrentStageFromPlayer))
			{
				// override, in case we felt some fix up was necessary due to stage generation trickery
				MusicVolumeTarget1 = 1.0f;
				UpdateSourceVolumes();

				CurrentStage = CurrentStageFromPlayer;
				if (allStageMelodyInfo.Length > 0 && !bSundownMusic)
				{
					// Stages beyond the list wrap around, e.g. stage 5 with 3 entries uses entry
					// 2.
					int stageMod = (CurrentStage%allStageMelodyInfo.Length);
					StageMelodyInfo info = allStageMelodyInfo[stageMod];
					AudioClip loopTrack = info.mMusicTrack;
					if (loopTrack)
					{
						source.GetComponent<AudioSource>().clip = loopTrack;
						source.loop = true;
						source.Play();
					}
				}
			}
		}

		if (DebugDisplay)
		{
			GameState.Instance().mPlayer.SetPlayerMessage("beat: " + BeatCount, -1.0f, 0);
		}
	}

	///===========================================/////////////////////
	private WorldDefinition WorldDef()
	{
		WorldDefinition worldDef = GameState.Instance().worldDef; 
		return worldDef;
	}

	public void PlayOneShotFX(AudioClip clip, AudioSource source, float volume = 1.0f)
	{
		// The source plays at the effects volume; only the one-shot is scaled by volume.
		source.volume = SFXVolume;
		source.PlayOneShot(clip, volume);
	}
}
