/*
 * Adds two AudioSources to its own object, one for one-shot effects and one for soundtracks. Their
 * on/off switches are read from and saved to PlayerPrefs under SoundFXDisabled and MusicDisabled.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public enum SoundEvents
	{
		Capture,
		SuddenDeath,
		PowerupPicked,
		PowerupDestroyed,
		PowerupAppear,
		TankExplosion,
		TankSpawn,
		Hole
	}

	public static SoundManager Instance;

	public bool isSoundFXDisabled;
	public bool isMusicDisabled;

	AudioSource fxSource;
	AudioSource musicSource;

	void Awake()
	{
		Instance = this;
		fxSource = gameObject.AddComponent<AudioSource>();
		musicSource = gameObject.AddComponent<AudioSource>();
		isSoundFXDisabled = PlayerPrefs.GetInt("SoundFXDisabled", 0) == 1;
		isMusicDisabled = PlayerPrefs.GetInt("MusicDisabled", 0) == 1;
	}

	public void PlaySound(SoundEvents soundEvent, float delay = 0)
	{
		// The clip is looked up by the event's name; for example, TankExplosion loads the clip
		// named TankExplosion. Even with a delay of 0, the coroutine waits at least a frame, and
		// the FX switch is checked only when the clip plays.
		this.WaitForSecondsAndDo(delay, () => PlaySound(AssetsManager.GetAudioClip(soundEvent.ToString())));
	}

	public void PlaySound(AudioClip clip, float volume = 1)
	{
		if (!isSoundFXDisabled)
			fxSource.PlayOneShot(clip, volume);
	}

	public void PlayMenuSoundtrack()
	{
		PlayMusic(AssetsManager.GetAudioClip("Soundtrack_Menu"));
	}

	// One soundtrack a block of 1000 track numbers, e.g. "Soundtrack_5" for EndCampaign.
	public void PlaySoundTrack(TrackType track)
	{
		PlayMusic(AssetsManager.GetAudioClip("Soundtrack_" + (int)track / 1000));
	}

	public void PauseSoundTrack()
	{
		musicSource.Pause();
	}

	public void StopSoundtrack()
	{
		musicSource.Stop();
	}

	public void PlayPodium()
	{
		PlayMusic(AssetsManager.GetAudioClip("Soundtrack_Podium"));
	}

	/// <summary>
	/// This stops the music source whatever clip it holds, not only the podium track.
	/// </summary>
	public void StopPodium()
	{
		StopSoundtrack();
	}

	// A clip already playing goes on; with music off the clip is only kept for ToggleMusic.
	void PlayMusic(AudioClip clip)
	{
		// It returns early only when the same clip is actually playing; a paused or stopped source
		// with that clip is told to Play again.
		if (musicSource.clip == clip && musicSource.isPlaying)
			return;
		musicSource.clip = clip;
		if (!isMusicDisabled)
			musicSource.Play();
	}

	public void ToggleSoundFX(bool enable)
	{
		// The switch takes effect on the next PlaySound; a one-shot that is already playing is not
		// cut off.
		isSoundFXDisabled = !enable;
		PlayerPrefs.SetInt("SoundFXDisabled", enable ? 0 : 1);
		PlayerPrefs.Save();
		Debug.Log("Sound FX " + (enable ? "on" : "off"));
	}

	public void ToggleMusic(bool enable)
	{
		isMusicDisabled = !enable;
		PlayerPrefs.SetInt("MusicDisabled", enable ? 0 : 1);
		PlayerPrefs.Save();
		Debug.Log("Music " + (enable ? "on" : "off"));
		// Turning music on plays the stored clip even after PauseSoundTrack, and turning it off
		// stops the source rather than pausing it.
		if (enable)
			musicSource.Play();
		else
			musicSource.Stop();
	}
}
