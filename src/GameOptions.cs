/// <summary>
/// The player's options, kept in the save.
/// </summary>
public class GameOptions
{
	public float mMusicVolume = 1.0f;
	public float mSfXVolume = 1.0f;

	public void Load()
	{
		mMusicVolume = SaveGame.GetFloat("musicVolume", mMusicVolume);
		mSfXVolume = SaveGame.GetFloat("sfxVolume", mSfXVolume);
	}
}
