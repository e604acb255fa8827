/*
 * Pause dialog for a race. Creating it pauses through PlatformUtil, and every button, plus Escape,
 * resumes before handing control to the race UI or the scene loader. Restart and Quit look up the
 * current level of the race mode and report its Id as started or failed.
 */
using UnityEngine;

public class EventListen2DialogPause : MonoBehaviour
{
    public GameObject btnContinue;
    public GameObject btnRestart;
    public GameObject btnSetting;
    public GameObject btnQuit;

	void Awake()
    {	
		// 注册事件监听
		if (btnContinue)
		{
			UIEventListener.Get(btnContinue).onClick = Continue;
		}
		if (btnRestart)
		{
			UIEventListener.Get(btnRestart).onClick = Restart;
		}
		if (btnSetting)
		{
			UIEventListener.Get(btnSetting).onClick = ShowSetting;
		}
		if (btnQuit)
		{
			UIEventListener.Get(btnQuit).onClick = Quit;
		}
        PlatformUtil.Pause();
    }
    void Update()
    {
        // Escape behaves like the Continue button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Continue(null);
        }
    }
	
	void Continue(GameObject button)
	{
        PlatformUtil.Resume();
		RaceManager.instance.raceUI.ContinueRace();
    }

    void Restart(GameObject button)
    {
        PlatformUtil.Resume();

        int currentIndex = PayLogic.GetCurrentLevelIndex(RaceConfig.raceMode);
        LevelInfo levelinfo = RaceConfig.GetLevelInfo(currentIndex, RaceConfig.raceMode);
        // Restarting reports the same level as started again.
        PlatformUtil.StartLevel(levelinfo.Id);
        
		RaceManager.instance.raceUI.RestartRace();
    }

    void ShowSetting(GameObject button)
    {
        PlatformUtil.Resume();
		RaceManager.instance.raceUI.ShowSettingWindow();
    }

    void Quit(GameObject button)
    {
        PlatformUtil.Resume();

        int currentIndex = PayLogic.GetCurrentLevelIndex(RaceConfig.raceMode);
        LevelInfo levelinfo = RaceConfig.GetLevelInfo(currentIndex, RaceConfig.raceMode);
        PlatformUtil.FailLevel(levelinfo.Id);

        // Returns to MainScene through the loading scene after the failure is reported.
        Constant.LoadLevelByLoading("RaceScene", "MainScene");
    }
}
