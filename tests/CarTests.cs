using System.Reflection;
using UnityEngine;
using Xunit;

public class CarTests : GameTest
{
	RaceManager mgr;
	RaceUIBase ui;
	WMCar hero;

	void Race()
	{
		SceneBuilder.Build();
		mgr = SceneBuilder.StartLevel(0);
		ui = (RaceUIBase)mgr.raceUI;
		hero = mgr.racer;
		// Waits up to 1000 frames for the countdown to reach Racing; if it never does, the loop
		// ends quietly and the later asserts fail instead.
		for (int i = 0; i < 1000 && mgr.Status != RaceStatus.Racing; i++) EngineHost.Step();
	}

	static void Press(GameObject button, bool on)
	{
		// Calls the button's onPress delegate as a touch would, so a press stays held until the
		// same call is made with false.
		UIEventListener.Get(button).onPress(button, on);
	}

	static bool Drifting(WMCar car)
	{
		// Reads the non-public instance field driftState declared on WMCar_1 from the car by
		// reflection, since the test has no public way to see the drift.
		return (bool)typeof(WMCar_1).GetField("driftState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(car);
	}

	static float Heading(WMCar car)
	{
		// Yaw in degrees as eulerAngles gives it, 0 to 360, so a yaw of -60 reads as 300.
		return car.carTransform.eulerAngles.y;
	}

	[Fact]
	public void HeroAcceleratesToTopSpeedCoastsAndBrakesToAStop()
	{
		Race();
		Press(ui.btnAccel, true);
		EngineHost.Run(1f);
		// 7 m/s² for 1 s is 7 m/s, which is 25.2 km/h.
		Assert.InRange(hero.carSpeedKM, 24f, 26f);	// 7 m/s² from standstill
		float most = 0f;
		// 500 steps are 10 s; tracking the maximum shows the speed reaches the 180 km/h cap and
		// never overshoots it.
		for (int i = 0; i < 500; i++) { EngineHost.Step(); most = System.Math.Max(most, hero.carSpeedKM); }
		Assert.Equal(180f, most, 2);
		Assert.Equal(180f, hero.carSpeedKM, 2);
		Press(ui.btnAccel, false);
		EngineHost.Run(1f);
		// Coasting for 1 s may lose only 2 to 15 km/h, that is, between about 0.6 and 4.2 m/s².
		Assert.InRange(hero.carSpeedKM, 165f, 178f);
		Press(ui.btnBrake, true);
		EngineHost.Run(5f);
		Assert.Equal(0f, hero.carSpeedKM);
		Assert.Equal(Vector3.zero, hero.carRigidbody.velocity);
	}

	[Fact]
	public void SteeringTurnsWithAPullTowardTheNextWaypointAndHandbrakeOnlyNearStraight()
	{
		Race();
		hero.carTransform.rotation = Quaternion.Euler(0f, -60f, 0f);	// the next waypoint far to the right
		EngineHost.Step();
		// The hero has no input yet, so the 0.2 is the pull toward the waypoint on its right.
		Assert.Equal(0.2f, hero.carSteer, 3);
		Press(ui.btnLeft, true);
		EngineHost.Step();
		// Full left is -1, and the same 0.2 pull is added to it: -1 + 0.2 = -0.8.
		Assert.Equal(-0.8f, hero.carSteer, 3);
		Press(ui.btnAccel, true);
		EngineHost.Run(1f);
		// Turning left lowers the yaw from 300, so after a second of throttle it must lie between
		// 200 and 295.
		Assert.InRange(Heading(hero), 200f, 295f);
		float h = Heading(hero);
		Press(ui.btnLeft, false);
		EngineHost.Run(1f);
		// With no steering input only the pull remains, and it must turn the car back right by
		// more than 5 degrees in a second.
		Assert.True(Heading(hero) > h + 5f);

		Press(ui.btnHandBrake, true);
		EngineHost.Step();
		Assert.True(hero.carHandBrake);
		float v = hero.carSpeedKM;
		EngineHost.Run(1f);
		// The accelerator is still held, so the net deceleration is 18 - 7 = 11 m/s², which is
		// 39.6 km/h lost in 1 s.
		Assert.InRange(v - hero.carSpeedKM, 38f, 40f);	// 18 - 7 m/s²
		Press(ui.btnRight, true);
		EngineHost.Step();
		// Steering hard right while the handbrake is held must release it, because the handbrake
		// only acts near straight.
		Assert.False(hero.carHandBrake);
		Press(ui.btnHandBrake, false);
		Press(ui.btnRight, false);
		EngineHost.Step();
		Assert.False(hero.carHandBrake);
	}

	[Fact]
	public void DriftStartsOnBrakeAtSpeedWithSteerAndEndsOnANewBrakeOrNoSteer()
	{
		Race();
		Press(ui.btnAccel, true);
		EngineHost.Run(1f);
		Press(ui.btnRight, true);
		Press(ui.btnBrake, true);
		EngineHost.Step();
		// After 1 s of throttle the car is at about 25 km/h, below the 50 km/h needed to start a
		// drift.
		Assert.False(Drifting(hero));	// below 50 km/h
		Press(ui.btnBrake, false);
		// Six more seconds of throttle take the car above 50 km/h before the brake is pressed
		// again.
		EngineHost.Run(6f);
		Press(ui.btnBrake, true);
		EngineHost.Step();
		Assert.True(Drifting(hero));
		float v = hero.carSpeedKM;
		EngineHost.Run(0.5f);
		// The local sideways speed must exceed 30% of the forward speed in the negative x
		// direction, so the car slides with its nose into the right turn.
		Assert.True(hero.relativeVelocity.x < -0.3f * hero.carSpeedM);	// the nose points into the turn
		// Over 0.5 s, 7 m/s² of sliding loses 12.6 km/h; braking at 15 m/s² would lose 27 km/h,
		// which is far outside the range.
		Assert.InRange(v - hero.carSpeedKM, 11.5f, 13.5f);	// 3 + 4 m/s² sliding, not 3 + 12 braking

		Press(ui.btnBrake, false);
		EngineHost.Step();
		Assert.True(Drifting(hero));
		Press(ui.btnBrake, true);
		EngineHost.Step();
		// A fresh brake press ends the drift, while releasing the brake alone did not.
		Assert.False(Drifting(hero));
		EngineHost.Run(0.9f);
		Assert.False(Drifting(hero));	// not again before a second
		EngineHost.Run(0.2f);
		// The brake and right steer are still held, so the drift restarts once a second has passed
		// since it ended (1.12 s here, not 0.92 s).
		Assert.True(Drifting(hero));

		Press(ui.btnRight, false);
		EngineHost.Run(0.4f);
		Assert.True(Drifting(hero));
		EngineHost.Run(0.2f);
		// Without steering the drift lasts more than 0.4 s but less than 0.6 s.
		Assert.False(Drifting(hero));
	}

	[Fact]
	public void AiCarsDriveTheLapOnTheRoadAndBrakeWhereTheWaypointsSay()
	{
		Race();
		WMCar ai = mgr.cars[0];
		// The assert in the loop treats the road as a circle of radius ROAD_RADIUS centred at
		// (ROAD_RADIUS, 0, 0), with a half width of WAYPOINT_WIDE.
		Vector3 centre = new Vector3(SceneBuilder.ROAD_RADIUS, 0f, 0f);
		// Up to 3000 frames (60 s) for the first AI car to finish a lap, and every frame it must
		// stay on the road band.
		for (int i = 0; i < 3000 && ai.register.currentLap == 0; i++)
		{
			EngineHost.Step();
			Assert.InRange((ai.carTransform.position - centre).magnitude, SceneBuilder.ROAD_RADIUS - SceneBuilder.WAYPOINT_WIDE, SceneBuilder.ROAD_RADIUS + SceneBuilder.WAYPOINT_WIDE);
		}
		Assert.Equal(1, ai.register.currentLap);
		Assert.Equal(160f, ai.carSpeedKM, 2);

		// Lowering every waypoint's soft brake speed must hold the AI at 120 km/h using the
		// ordinary brake.
		foreach (WayPointItem w in mgr.WayPoints) w.SoftBrakeSpeed = 120f;
		Assert.True(Held(ai, 120f, false));
		foreach (WayPointItem w in mgr.WayPoints) w.HardBrakeSpeed = 90f;
		// The soft brake speed stays at 120; the lower hard brake speed must hold 90 km/h with the
		// handbrake.
		Assert.True(Held(ai, 90f, true));
	}

	// After 4 s, a second at that speed, braking (or handbraking) whenever above it.
	static bool Held(WMCar ai, float km, bool hard)
	{
		// 4 s to settle, then 50 frames (1 s) that must all be within 2 km/h of the target; it
		// fails at the first frame outside, and it also fails unless the chosen brake flag was
		// seen at least once.
		EngineHost.Run(4f);
		bool braked = false;
		for (int i = 0; i < 50; i++)
		{
			EngineHost.Step();
			braked |= hard ? ai.carHandBrake : ai.carBrake;
			if (System.Math.Abs(ai.carSpeedKM - km) > 2f) return false;
		}
		return braked;
	}

	[Fact]
	public void AiGoesStraightWhenTheTargetIsOver80DegreesOffAndAutoDriveCapsAt100()
	{
		Race();
		WMCar ai = mgr.cars[0];
		ai.carTransform.rotation = Quaternion.Euler(0f, -85f, 0f);
		EngineHost.Step();
		// Yawed 85 degrees off the target, the AI must not steer at all and must only accelerate.
		Assert.Equal(0f, ai.carSteer);
		Assert.True(ai.accelKey);

		hero.EnableAutoDrive(true);
		EngineHost.Run(10f);
		// After 10 s of auto drive the hero holds 100 km/h and has moved past waypoint 1; turning
		// auto drive off must restore the 180 km/h top speed.
		Assert.Equal(100f, hero.carSpeedKM, 2);
		Assert.True(hero.TargetWaypoint > 1);
		hero.EnableAutoDrive(false);
		Assert.Equal(180f, hero.topSpeed);
	}

	[Fact]
	public void NitroIsPickedUpFiredOnceBurnedOutAndCoinsCountForTheHeroOnly()
	{
		Race();
		SoundController sound = mgr.sound;
		Ui.Click(ui.btnNitro);
		// The first click fires nothing because the nitro gauge is still under 6.
		Assert.False(hero.carNitro);	// under 6
		Transform nitros = mgr.Resource.nitroPointContainer.transform;
		hero.gameObject.SendMessage("OnTriggerEnter", nitros.Find("Nitro0").GetComponent<Collider>());
		Assert.Equal(31f, hero.nitro);
		Assert.False(nitros.Find("Nitro0").gameObject.activeSelf);
		Assert.Same(sound.toolSounds[(int)SoundController.SoundType.EAT_NITRO], sound.toolSource.clip);
		Assert.True(hero.ringsEmiiter.activeSelf);
		EngineHost.Run(0.52f);
		Assert.False(hero.ringsEmiiter.activeSelf);

		Assert.False(hero.nitroEmitters[0].activeSelf);
		Press(ui.btnAccel, true);
		Ui.Click(ui.btnNitro);
		// The second click while the nitro is burning must not fire it again, so the fire count
		// stays at 1.
		Ui.Click(ui.btnNitro);
		Assert.Equal(1, hero.register.nitroFireCount);
		Assert.True(hero.nitroEmitters[0].activeSelf && hero.nitroEmitters[1].activeSelf);
		Assert.Same(sound.toolSounds[(int)SoundController.SoundType.FIRE_NITRO], sound.toolSource.clip);
		EngineHost.Run(1f);
		// Three times 7 m/s² is 21 m/s² over 1 s, which is 75.6 km/h.
		Assert.InRange(hero.carSpeedKM, 72f, 77f);	// three times 7 m/s²
		// From 31 the gauge falls to about 21 in a second, so it burns about 10 per second and is
		// empty near 3.1 s, which the check after 3.2 s confirms.
		Assert.InRange(hero.nitro, 20f, 22f);
		EngineHost.Run(2.2f);
		Assert.False(hero.carNitro);
		Assert.InRange(hero.nitro, 0f, 0.2f);
		Assert.False(hero.nitroEmitters[0].activeSelf);
		EngineHost.Run(1f);
		Assert.InRange(hero.nitro, 1f, 1.2f);	// refills slowly

		WMCar ai = mgr.cars[0];
		ai.gameObject.SendMessage("OnTriggerEnter", nitros.Find("Nitro1").GetComponent<Collider>());
		Assert.Equal(31f, ai.nitro);
		GameObject coin0 = mgr.Resource.coinPointContainer.transform.Find("Coin0").gameObject;
		GameObject coin1 = mgr.Resource.coinPointContainer.transform.Find("Coin1").gameObject;
		hero.gameObject.SendMessage("OnTriggerEnter", coin0.GetComponent<Collider>());
		ai.gameObject.SendMessage("OnTriggerEnter", coin1.GetComponent<Collider>());
		Assert.Equal(1, hero.register.coins);
		// Coins count only for the hero: the AI's touch leaves its own count at 0 and leaves coin1
		// visible.
		Assert.Equal(0, ai.register.coins);
		Assert.False(coin0.activeSelf);
		Assert.True(coin1.activeSelf);
		hero.sound = null;	// a race manager without a sound object
		// With no sound object the pickup must still run and add the coin.
		hero.gameObject.SendMessage("OnTriggerEnter", coin1.GetComponent<Collider>());
		Assert.Equal(2, hero.register.coins);
	}

	[Fact]
	public void TiltedCarsGoBackToTheirLastWaypointStoppedAndTheSlowHeroNeedsReset()
	{
		Race();
		int frames = 0;
		while (!hero.NeedReset() && frames < 1000) { EngineHost.Step(); frames++; }
		// Standing still from the start, the hero must need a reset after about 7 s, that is, 345
		// to 355 frames of 0.02 s.
		Assert.InRange(frames * 0.02f, 6.9f, 7.1f);
		Press(ui.btnAccel, true);
		EngineHost.Run(2f);
		Assert.False(hero.NeedReset());
		Press(ui.btnAccel, false);
		EngineHost.Run(0.5f);

		Vector3 before = hero.carTransform.position;
		// Rolling the car onto its side starts the tilt timer; the car keeps coasting above 20
		// km/h until the reset comes between 1.9 s and 2.1 s.
		hero.carTransform.localEulerAngles = new Vector3(0f, 0f, 90f);
		EngineHost.Run(1.9f);
		Assert.True(hero.carSpeedKM > 20f);
		EngineHost.Run(0.2f);
		Transform back = mgr.WayPoints[hero.CurrentWaypoint].t;
		Assert.Equal(back.position, hero.carTransform.position);
		Assert.Equal(back.rotation, hero.carTransform.rotation);
		Assert.Equal(Vector3.zero, hero.carRigidbody.velocity);
		// A reset restarts the standing-still timer, so NeedReset is false again.
		Assert.False(hero.NeedReset());	// the start time again

		WMCar ai = mgr.cars[0];
		ai.carTransform.rotation = Quaternion.Euler(0f, -85f, 0f);
		frames = 0;
		// The != on Vector3 is approximate (squared length under 1e-10), so the loop stops once
		// the AI's velocity is zeroed by its reset.
		for (; frames < 200 && ai.carRigidbody.velocity != Vector3.zero; frames++) EngineHost.Step();
		Assert.InRange(frames * 0.02f, 2f, 2.1f);
		Assert.Equal(mgr.WayPoints[ai.CurrentWaypoint].t.position, ai.carTransform.position);
		Assert.False(ai.NeedReset());
	}

	[Fact]
	public void LapLineCountsForwardUndoesBackwardAndDistancesFollow()
	{
		Race();
		RaceRegister r = hero.register;
		float lap = mgr.RoadDistance;
		Press(ui.btnAccel, true);
		// reachCounter starts below zero, so the first forward crossing of the line brings it to
		// 0.
		for (int i = 0; i < 500 && r.reachCounter < 0; i++) EngineHost.Step();
		Assert.Equal(0, r.reachCounter);
		float pass = r.passDistance;
		Vector3 p = hero.carTransform.position;
		EngineHost.Run(1f);
		float moved = (hero.carTransform.position - p).magnitude;
		// Over 1 s the pass distance must grow within 10% of the straight-line distance moved.
		Assert.InRange(r.passDistance - pass, 0.9f * moved, 1.1f * moved);
		// passDistance + leftDistance stays at twice RoadDistance, the race length this level is
		// tested for.
		Assert.Equal(2f * lap, r.passDistance + r.leftDistance, 1);

		Press(ui.btnLeft, true);	// a U-turn, back over the line
		for (int i = 0; i < 1000 && r.reachCounter == 0; i++) EngineHost.Step();
		Assert.Equal(-1, r.reachCounter);
		Assert.True(r.reverse);
		Assert.True(r.passDistance < 0f);
		// Crossing the line backward brings the counter back to -1 and makes passDistance
		// negative, while the sum stays at two laps.
		Assert.Equal(2f * lap, r.passDistance + r.leftDistance, 1);

		for (int i = 0; i < 2000 && r.reachCounter < 0; i++) EngineHost.Step();	// round again
		Assert.Equal(0, r.reachCounter);
		// Crossing forward again only restores the counter to 0; it does not award a lap.
		Assert.Equal(0, r.currentLap);
	}

	[Fact]
	public void RaceRunsToItsEndWithTheHeroOnTheAcceleratorAndTheAisByThemselves()
	{
		Race();
		Press(ui.btnAccel, true);
		// Up to 10000 frames (200 s) for the race to end with the accelerator held down.
		for (int i = 0; i < 10000 && mgr.Status == RaceStatus.Racing; i++) EngineHost.Step();
		Assert.Equal(RaceStatus.Stoped, mgr.Status);
		Assert.True(hero.register.finished);
		Assert.Equal(0, hero.register.standing);
		Assert.Equal(1, mgr.cars[0].register.currentLap);
		// The finish must save the hero's total time as the record for level C01, the level that
		// StartLevel(0) loads here.
		Assert.Equal(hero.register.totalTime, PlayerPrefs.GetFloat(Constant.GetKeyLevelRecord("C01")));
	}
}
