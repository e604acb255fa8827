using UnityEngine;

/// <summary>
/// Race sounds on three sources: background music, one tool sound at a time (clips indexed by
/// SoundType) and the skid loop. Music follows GameSettings.MusicSwitch, the rest SoundSwitch.
/// </summary>
public class SoundController : MonoBehaviour {
	public enum SoundType {
		COUNT_DOWN,
		EAT_NITRO,
		EAT_COIN,
		FIRE_NITRO
	}

	public AudioSource musicSource;
	public AudioSource toolSource;
	public AudioSource skidSource;
	// one clip per SoundType, in its order
	public AudioClip[] toolSounds;

	[HideInInspector] public WMCar car;
	private bool paused;

	public void Setup(RaceResource res) {
		musicSource.clip = res.BackgroundMusic;
		musicSource.loop = true;
		skidSource.loop = true;
	}

	public void PlayToolSound(SoundType type) {
		if(GameSettings.SoundSwitch != (int)GameSettings.SwitchEnum.ON) {
			return;
		}
		toolSource.clip = toolSounds[(int)type];
		toolSource.Play();
	}

	public void StopToolSound() {
		toolSource.Stop();
	}

	public void PlayBackgroundMusic() {
		if(GameSettings.MusicSwitch == (int)GameSettings.SwitchEnum.ON) {
			musicSource.Play();
		}
	}

	public void PauseBackgroundMusic() {
		musicSource.Pause();
	}

	public void ResumeBackgroundMusic() {
		PlayBackgroundMusic();
	}

	public void StopAll() {
		musicSource.Stop();
		toolSource.Stop();
		skidSource.Stop();
	}

	// the skid loop must not keep sounding while the race is paused
	public void OnPauseGame() {
		paused = true;
		skidSource.Stop();
	}

	public void OnResumeGame() {
		paused = false;
	}

	public void Skid(bool on, float volume) {
		if(on && !paused && GameSettings.SoundSwitch == (int)GameSettings.SwitchEnum.ON) {
			skidSource.volume = volume;
			if(!skidSource.isPlaying) {
				skidSource.Play();
			}
		} else if(skidSource.isPlaying) {
			skidSource.Stop();
		}
	}
}
