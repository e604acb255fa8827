/*
 * Finished status: tells every car the race ended, forces a final standings sort, stops all sound
 * and shows the results window.
 */
using UnityEngine;

public class RaceStatusStoped : RaceStatusItem {
	
	public RaceStatusStoped(RaceManager mgr, RaceStatus next): base(mgr, next) {}
	
	public override void Enter(RaceStatus from) {
		int count = mgr.PlayerCount;
		WMCar[] cars = mgr.cars;
		for (int i = 0 ; i < count; i++) {
			cars[i].OnRaceFinished();
		}
		mgr.UpdateStandings(true);
		mgr.sound.StopAll();		
		mgr.raceUI.ShowFinishedWindow();
	}
}
