using UnityEngine;

public class SoundController : MonoBehaviour {
	public enum SoundType {
		COUNT_DOWN,
		EAT_NITRO,
		EAT_COIN,
		FIRE_NITRO
	}

	[HideInInspector] public WMCar car;

	public void Setup(RaceResource res) {
	}

	public void PlayToolSound(SoundType type) {
	}

	public void StopToolSound() {
	}

	public void PlayBackgroundMusic() {
	}

	public void PauseBackgroundMusic() {
	}

	public void ResumeBackgroundMusic() {
	}

	public void StopAll() {
	}

	public void OnPauseGame() {
	}

	public void OnResumeGame() {
	}

	public void Skid(bool on, float volume) {
	}
}
