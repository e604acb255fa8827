/*
 * Racing status: entry resumes time and shows the racing window, passing true only when coming
 * from the countdown. Exit hides the window, and each frame sorts standings on the throttle and
 * updates the lap marker.
 */
using UnityEngine;

public class RaceStatusRaceing : RaceStatusItem {
	public RaceStatusRaceing(RaceManager mgr, RaceStatus next): base(mgr, next) {}
	
	public override void Enter(RaceStatus from) {
		// resume timer 
		mgr.ResumeTheTime();
		// show ui
		mgr.raceUI.ShowRacingWindow(from == RaceStatus.Ready);
		// screen
		mgr.ScreenNeverSleep();
	}
	
	public override void Leave (RaceStatus to){
		mgr.raceUI.HideRacingWindow();
	}	
	
	public override void Update() {
		// need sort cars 
		mgr.UpdateStandings(false);
		mgr.UpdateLapPlane();
	}
}
