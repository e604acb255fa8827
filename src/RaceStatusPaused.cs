using UnityEngine;

// this status can't be Noted
public class RaceStatusPaused : RaceStatusItem {
	public RaceStatusPaused(RaceManager mgr, RaceStatus next): base(mgr, next) {}
	
	public override void Enter(RaceStatus from) {	
		// stop timer
		mgr.StopTheTime();
		// show menu ui
		mgr.raceUI.HideRacingWindow();
		mgr.raceUI.ShowPauseWindow();
		// restore screen sleep mode
		mgr.RestoreSleepMode();
		// sound 
		mgr.sound.PauseBackgroundMusic();
	}
	
	public override void Leave(RaceStatus to) {
		// leave menu
		if(to != RaceStatus.Idle)
			mgr.sound.ResumeBackgroundMusic();
	}
}
