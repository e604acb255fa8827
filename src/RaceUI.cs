/// <summary>
/// Race screen calls, set up with the race manager: countdown, HUD, pause, settings, finish and lap
/// display.
/// </summary>
public interface RaceUI {
	void Setup(RaceManager mgr);
	void ShowCountDown(int count);
	void ShowRacingWindow(bool first);
	void HideRacingWindow();
	void ShowPauseWindow();
	void ContinueRace();
	void RestartRace();
	void ShowSettingWindow();
	void ShowFinishedWindow();
	void NewLap(int lap);
}
