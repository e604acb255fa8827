using System;
using UnityEngine;

/// <summary>
/// Starts level 0 as the game would on the phone and runs its race for a bounded number of
/// frames, printing each race status and the standings.
/// </summary>
public static class Program
{
	const float FRAME = 0.02f;
	const int MAX_FRAMES = 30000;	// 10 minutes of race

	public static int Main()
	{
		SceneBuilder.Build();
		RaceManager mgr = SceneBuilder.StartLevel(0);
		RaceConfig config = RaceManager.levelConfig;
		Console.WriteLine("Level 0: " + Application.loadedLevelName + ", " + config.circles + " laps, "
			+ mgr.PlayerCount + " racers, lap " + mgr.RoadDistance.ToString("0.0"));

		// the hero holds the accelerator and steers toward the road, as a player would
		RaceUIBase ui = (RaceUIBase)mgr.raceUI;
		GameObject accel = ui.btnAccel;
		GameObject steering = null;
		RaceStatus status = RaceStatus.Invalid;
		float nextStandings = 0f;
		for (int frame = 0; frame < MAX_FRAMES; frame++)
		{
			if (mgr.Status != status)
			{
				status = mgr.Status;
				Console.WriteLine(Time.realtimeSinceStartup.ToString("0.00") + "s " + status);
				if (status == RaceStatus.Racing) UIEventListener.Get(accel).onPress(accel, true);
				if (status == RaceStatus.Stoped) break;
			}
			if (status == RaceStatus.Racing)
			{
				steering = Steer(ui, mgr.racer, mgr.WayPoints[mgr.racer.TargetWaypoint], steering);
			}
			if (status == RaceStatus.Racing && Time.time >= nextStandings)
			{
				nextStandings = Time.time + 10f;
				PrintStandings(mgr);
			}
			EngineHost.Step(FRAME);
		}
		PrintStandings(mgr);
		string level = RaceConfig.GetLevelInfo(0, RaceConfig.raceMode).Id;
		Console.WriteLine("Saved for " + level + ": rank " + PlayerPrefs.GetInt(Constant.GetKeyLevelRank(level), -1)
			+ ", record " + Utils.convertTime2String(PlayerPrefs.GetFloat(Constant.GetKeyLevelRecord(level), -1)));
		Console.WriteLine("Coins in the bank: " + PayConstant.CoinBank);
		return 0;
	}

	// Holds the left or right button while the next waypoint is over 10 degrees off the nose;
	// answers the button held.
	static GameObject Steer(RaceUIBase ui, WMCar hero, WayPointItem target, GameObject held)
	{
		Vector3 to = hero.carTransform.InverseTransformPoint(target.t.position);
		float angle = Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg;
		GameObject button = angle > 10f ? ui.btnRight : angle < -10f ? ui.btnLeft : null;
		if (button != held)
		{
			if (held != null) UIEventListener.Get(held).onPress(held, false);
			if (button != null) UIEventListener.Get(button).onPress(button, true);
		}
		return button;
	}

	static void PrintStandings(RaceManager mgr)
	{
		foreach (RaceRegister r in mgr.registers)
		{
			string state = r.finished ? "finished " + Utils.convertTime2String(r.totalTime)
				: "lap " + (r.currentLap + 1) + ", " + r.leftDistance.ToString("0") + " left";
			Console.WriteLine("  " + (r.standing + 1) + ". " + r.vehicle.namePlayer + "  " + state);
		}
	}
}
