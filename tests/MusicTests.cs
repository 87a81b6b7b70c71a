/*
 * Checks the music controller against a scripted game host, stepping simulated time with Host.Run
 * and Host.Step and then reading clip, loop, play state and volume from the AudioSources under the
 * music object. Helpers build a scene in the playing state and, for some tests, a round with
 * override music already faded up. The tests cover menu options volumes, round start, the
 * end-of-stage sting and pre-round track, stage melodies, jump ducking, the sundown cue and game
 * over. The first source is treated as channel 1 and the second as channel 2.
 */
using UnityEngine;
using Xunit;

public class MusicTests
{
	// Moves the player along +x so its CharacterController velocity is set.
	public class Mover : MonoBehaviour
	{
		/// <summary>
		/// Units per second along x; the stage tests compute arrival times from this speed.
		/// </summary>
		public float speed = 100f;
		void Update() { transform.position += new Vector3(speed * Time.deltaTime, 0f, 0f); }
	}

	/// <summary>
	/// Collects every AudioSource under the music object; the options test expects exactly two.
	/// </summary>
	static AudioSource[] Sources(Scene s) { return s.music.gameObject.GetComponentsInChildren<AudioSource>(); }

	static Scene Playing()
	{
		Scene s = TestGame.Start();
		s.game.SetGameState(CurrentGameState.GS_Playing);
		return s;
	}

	// A round in a world with override music, faded up to full.
	static Scene OverrideRound()
	{
		Scene s = Playing();
		s.game.worldDef.overrideMusic = true;
		s.game.worldDef.overrideMusicId = "override";
		s.music.StartRound();
		// 2.1 s is long enough for the later tests to find channel 1 at its full level of 0.4.
		Host.Run(2.1f);
		return s;
	}

	[Fact]
	public void OptionsVolumesApplyAndTheOptionsScreenFadesTheMenuLoopIn()
	{
		Scene s = TestGame.Start(false);
		s.game.mOptions = new GameOptions { mMusicVolume = 0.5f, mSfXVolume = 0.8f };
		Host.Run(2f);
		AudioSource[] a = Sources(s);
		// Both channels ignore the listener volume, so the listener volume set from the options
		// does not scale the music a second time.
		Assert.True(a.Length == 2 && a[0].ignoreListenerVolume && a[1].ignoreListenerVolume);
		Assert.Equal(0.6f, AudioListener.volume, 3);
		Assert.Equal(0.6f, NGUITools.soundVolume, 3);
		Assert.True(s.Click("Options"));
		Assert.Equal(CurrentGameState.GS_Options, s.game.mCurrentState);
		Host.Run(5.1f);
		Assert.Equal(2, Sources(s).Length);
		Assert.Equal("MenuLoop", a[0].clip.name);
		Assert.True(a[0].isPlaying && a[0].loop);
		// The expected level is a product of three factors: 0.2 × 0.5 × 0.4 = 0.04.
		Assert.Equal(0.2f * 0.5f * 0.4f, a[0].volume, 3);
		// Leaving fades both out; channel 2 fades from its own silence, not from channel 1's level.
		Assert.True(s.Click("Back"));
		// A single step is enough for channel 2 to reach zero, while channel 1 still has level
		// left and needs the further 0.6 s.
		Host.Step();
		Assert.Equal(0f, a[1].volume, 3);
		Assert.True(a[0].volume > 0f);
		Host.Run(0.6f);
		Assert.Equal(0f, a[0].volume, 3);
	}

	[Theory]
	[InlineData(false, "Intro", 0.2f)]
	[InlineData(true, "OverrideSong", 1f)]
	public void StartRoundLoopsTheIntroOrTheWorldsOverrideMusic(bool overrideMusic, string clip, float target)
	{
		Scene s = Playing();
		s.game.worldDef.overrideMusic = overrideMusic;
		s.game.worldDef.overrideMusicId = "override";
		s.music.StartRound();
		Host.Run(5.1f);
		AudioSource a = Sources(s)[0];
		Assert.Equal(clip, a.clip.name);
		Assert.True(a.isPlaying && a.loop);
		// The override song fades to 1 × 0.4 = 0.4 and the intro to 0.2 × 0.4 = 0.08.
		Assert.Equal(target * 0.4f, a.volume, 3);
	}

	[Fact]
	public void EndStagePlaysTheStingThenThePreRoundTrackToEndAtTheStageStart()
	{
		Scene s = TestGame.Start();
		s.player.mStage = 1;
		s.spawnManager.stageStartChunk = 2; // stage start at x = 800: 8 s away at 100/s
		s.music.EndStage(0);
		Host.Run(1f);
		Assert.Empty(Host.oneShots); // waits for play
		s.game.SetGameState(CurrentGameState.GS_Playing);
		s.player.gameObject.AddComponent<Mover>();
		// After 0.6 s of movement the sting has been fired once as a one-shot.
		Host.Run(0.6f);
		Assert.Equal("PostStage", Assert.Single(Host.oneShots).name);
		AudioSource a = Sources(s)[0];
		Host.Run(2.9f);
		// At 3.5 s of travel the pre-round track has not yet started; by 4.5 s it has, as a single
		// non-looping play timed to finish at the stage start.
		Assert.NotEqual(s.music.PreRoundTrack, a.clip);
		Host.Run(1f);
		Assert.Equal("PreRound", a.clip.name);
		Assert.True(a.isPlaying && !a.loop);
		Assert.Equal(0.4f, a.volume, 3);
		Host.Run(3f);
		// The checks bracket the 8 s arrival: no message at 7.5 s of travel and the stage message
		// at 8.5 s.
		Assert.Equal("", s.player.mPlayerMessage);
		Host.Run(1f);
		Assert.Equal("Stage 2", s.player.mPlayerMessage);
	}

	[Fact]
	public void CrossingASubdivisionInTheFixedAreaPlaysTheStageMelodyWrappedByStage()
	{
		Scene s = Playing();
		s.music.StartRound();
		s.player.mStage = 4;
		s.spawnManager.stageStartChunk = 1; // not yet in the fixed area
		s.player.gameObject.AddComponent<Mover>().speed = 600f;
		s.music.EndStage(-1);
		// At 600 units per second, 0.2 s covers 120 units, still short of the fixed area while
		// stageStartChunk is 1.
		Host.Run(0.2f);
		AudioSource a = Sources(s)[0];
		Assert.Equal("Intro", a.clip.name);
		s.spawnManager.stageStartChunk = 0;
		Host.Run(0.1f);
		// With mStage 4 the test expects the Stage1 melody.
		Assert.Equal("Stage1", a.clip.name);
		Assert.True(a.isPlaying && a.loop);
		Host.Run(0.3f);
		Assert.Empty(Host.oneShots); // no sting before stage 0
	}

	[Fact]
	public void JumpDucksChannel1UntilThePlayerIsBackUnderHeight10()
	{
		Scene s = OverrideRound();
		AudioSource a = Sources(s)[0];
		s.player.transform.position = new Vector3(0f, 20f, 0f);
		s.music.PlayerJumped();
		Host.Run(2f);
		// While the player is above height 10, channel 1 is held at 0.3 × 0.4 = 0.12.
		Assert.Equal(0.3f * 0.4f, a.volume, 3);
		s.player.transform.position = new Vector3(0f, 9f, 0f);
		Host.Run(0.6f);
		Assert.Equal(0.4f, a.volume, 3);
	}

	[Fact]
	public void SunPastTheAngleFadesOutThenPlaysSundownOnlyOnce()
	{
		Scene s = OverrideRound();
		AudioSource a = Sources(s)[0];
		// An angle of 150 does not yet trigger the fade; 151 does.
		s.music.NotifySunAngle(150f);
		Host.Run(0.5f);
		Assert.Equal(0.4f, a.volume, 3);
		s.music.NotifySunAngle(151f);
		// After 0.9 s the override song is still loaded but nearly silent; 0.2 s later the Sundown
		// clip has replaced it.
		Host.Run(0.9f);
		Assert.Equal("OverrideSong", a.clip.name);
		Assert.True(a.volume < 0.1f);
		Host.Run(0.2f);
		Assert.Equal("Sundown", a.clip.name);
		Assert.True(a.isPlaying);
		Host.Run(1f);
		Assert.Equal(0.4f, a.volume, 3);
		s.music.PlayerDied();
		// A second pass over the angle after death does not start Sundown again; the game-over
		// clip stays.
		s.music.NotifySunAngle(170f);
		Host.Run(1.5f);
		Assert.Equal("GameOver", a.clip.name);
	}

	[Fact]
	public void GameOverLoopMusicVolumeOneShotFXAndStopAll()
	{
		Scene s = TestGame.Start();
		s.game.SetGameState(CurrentGameState.GS_GameOver);
		AudioSource a = Sources(s)[0];
		s.music.PlayerDied();
		Assert.Equal("GameOver", a.clip.name);
		Assert.True(a.isPlaying && a.loop);
		Assert.Equal(0.4f, a.volume, 3);
		s.music.SetMusicVolume(0.5f);
		// Halving the music volume halves the level: 0.4 × 0.5 = 0.2.
		Assert.Equal(0.2f, a.volume, 3);
		AudioSource fx = s.player.gameObject.AddComponent<AudioSource>();
		s.music.PlayOneShotFX(s.music.PostStageTrack, fx, 0.5f);
		// Given 0.5, the effect source is set to 0.75, and the clip is recorded once in
		// Host.oneShots.
		Assert.Equal(0.75f, fx.volume, 3);
		Assert.Same(s.music.PostStageTrack, Assert.Single(Host.oneShots));
		s.music.StopAll();
		Assert.False(a.isPlaying);
	}
}
