/*
 * Counts down 3, 2, 1 in real time while scaled time is stopped, then moves to the Racing status.
 */
using UnityEngine;

public class RaceStatusCountDown : RaceStatusItem {
	public float countdownClockTime;
	// ready init. start the time after status racing
	public RaceStatusCountDown(RaceManager mgr, RaceStatus next): base(mgr, next) {}
	
	public override void Enter(RaceStatus from) {	
		mgr.StopTheTime();
		countdownClockTime = Time.realtimeSinceStartup;	
		// start the engine
		mgr.sound.PlayToolSound(SoundController.SoundType.COUNT_DOWN);
		mgr.carCamera.SetTarget(mgr.racer, mgr.racer.carTransform); 
		mgr.ScreenNeverSleep();
		// 选择查看赛道结束后
		Constant.CheckFirstIntoRaceAfterAnim();
	}
	
	public override void Leave(RaceStatus to) {
		// Leaving for Racing keeps the countdown sound playing into the race.
		if(to != RaceStatus.Racing) {
			mgr.sound.StopToolSound();
		}	
		if(GameSettings.ViewIndex == (int)GameSettings.ViewIndexEnum.Near) {
			mgr.SetCameraView(false);
		}	
	}	
	
	public override void Update() {
		// show count down 
		int elpased = (int)(Time.realtimeSinceStartup - countdownClockTime);
		// The cast truncates to whole seconds: 0 to 0.99 s shows 3, 1 s shows 2, 2 s shows 1, and
		// from 3 s on it shows 0 and moves on.
		if(elpased < 3) {
			mgr.raceUI.ShowCountDown(3 - elpased);
		} else {
			mgr.raceUI.ShowCountDown(0);
			// move to next status 
			MoveStatusNext();
		}
	}
}
