using UnityEngine;

public class RaceUIBase : UserControlInput, RaceUI {
	public void Setup(RaceManager mgr) {
	}

	public void ShowCountDown(int count) {
	}

	public void ShowRacingWindow(bool first) {
	}

	public void HideRacingWindow() {
	}

	public void ShowPauseWindow() {
	}

	public void ContinueRace() {
	}

	public void RestartRace() {
	}

	public void ShowSettingWindow() {
	}

	public void ShowFinishedWindow() {
	}

	public void NewLap(int lap) {
	}
}
