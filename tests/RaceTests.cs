/*
 * Runs whole race levels frame by frame. Each test builds the scene and starts a level through
 * Start, advances frames with EngineHost.Step or Run, and places cars along the road with Drive,
 * so the lap, standing and finish logic sees the same positions that physics would produce. Until
 * waits on the manager's status. LapFont and Calls read the lap banner and the host's recorded
 * calls for the assertions. The fields mgr and ui hold the current level's manager and HUD; every
 * Start replaces them, so a test can start several levels in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
	/// <summary>
	/// Replaced by each Start, so any car or register taken before that belongs to the old scene.
	/// </summary>
	RaceManager mgr;
	RaceUIBase ui;

	/// <summary>
	/// Builds a fresh scene every time, so a second call in one test discards the previous level
	/// instead of restarting it. The HUD is read back from the manager and cast to the base type
	/// that the tests inspect.
	/// </summary>
	void Start(int level)
	{
		SceneBuilder.Build();
		mgr = SceneBuilder.StartLevel(level);
		ui = (RaceUIBase)mgr.raceUI;
	}

	// Frames until that status; answers the real time they took.
	float Until(RaceStatus s)
	{
		float t0 = Time.realtimeSinceStartup;
		// Capped at 2000 frames, so a status that never comes fails at the assertion below instead
		// of hanging the run.
		for (int i = 0; i < 2000 && mgr.Status != s; i++) EngineHost.Step();
		Assert.Equal(s, mgr.Status);
		// Real time is measured because several states run at a time scale of zero, where game
		// time would not advance.
		return Time.realtimeSinceStartup - t0;
	}

	// The hero (or a car) moved along the road from one distance to another, as the physics would.
	void Drive(float from, float to) { Drive(mgr.racer, from, to); }
	void Drive(WMCar car, float from, float to)
	{
		// On a road that runs the negative way the distance is negated and the car is turned 180
		// degrees about the vertical. Drive(-20, 100) therefore still means driving forward from
		// just behind the line.
		bool reverse = RaceManager.levelConfig.direction == RaceConfig.RoadDirection.Negative;
		// Moves in 5-unit steps with one frame each, and stops once the race has stopped so that a
		// finish inside the range ends the drive. From -20 to 1000 that is at most 205 frames.
		for (float d = from; d <= to && mgr.Status != RaceStatus.Stoped; d += 5f)
		{
			Transform t = car.carTransform;
			t.position = SceneBuilder.RoadPoint(reverse ? -d : d);
			t.rotation = reverse ? SceneBuilder.RoadRotation(-d) * Quaternion.Euler(0f, 180f, 0f) : SceneBuilder.RoadRotation(d);
			EngineHost.Step();
		}
	}

	/// <summary>
	/// One lap is the road's circumference, so 2 * Lap + 10 is just past the end of a two-lap race.
	/// </summary>
	static float Lap { get { return SceneBuilder.Circumference; } }

	/// <summary>
	/// Joins the names of the lap banner's children with commas, e.g. "Start(Clone)" before the
	/// race or "Lap2(Clone)" on the last lap.
	/// </summary>
	string LapFont()
	{
		List<string> names = new List<string>();
		foreach (Transform t in mgr.Resource.lapPlane.transform) names.Add(t.name);
		return string.Join(",", names);
	}

	/// <summary>
	/// Counts recorded calls to method whose arguments, joined with slashes, equal args joined the
	/// same way. Calls("UMeng_OnEvent", "Pass", "Race_1_Pass") compares against "Pass/Race_1_Pass".
	/// </summary>
	static int Calls(string method, params object[] args)
	{
		return EngineHost.CallsOf(method).FindAll(a => string.Join("/", a) == string.Join("/", args)).Count;
	}

	[Fact]
	public void SetUpPlacesTheRoadTheRacersAndThePreview()
	{
		Start(0);
		WayPointItem[] w = mgr.WayPoints;
		float lap = 0f;
		// Each waypoint must be named by its index and store its own transform. Its distance is
		// the running path length from waypoint 0.
		for (int i = 0; i < w.Length; i++)
		{
			Assert.Equal(i.ToString(), w[i].name);
			Assert.Same(w[i].transform, w[i].t);
			if (i == 0) continue;
			lap += Vector3.Distance(w[i].t.position, w[i - 1].t.position);
			Assert.Equal(lap, w[i].distance, 2);
		}
		// Waypoint 0 closes the loop: its distance is the whole lap, including the last segment
		// back to the start, and it equals the road distance.
		lap += Vector3.Distance(w[0].t.position, w[w.Length - 1].t.position);
		Assert.Equal(lap, w[0].distance, 2);
		Assert.Equal(lap, mgr.RoadDistance, 2);
		Assert.Equal(30f, mgr.RoadWidth);
		Assert.Equal(3, mgr.PlayerCount);
		// The hero comes last, after the AIs, in both cars and registers.
		Assert.Same(mgr.racer, mgr.cars[2]);
		Assert.Equal(new[] { "AI_01", "AI_02", "Hero" }, System.Array.ConvertAll(mgr.cars, c => c.register.vehicle.name));
		Assert.Equal(new[] { "GOLF(Clone)", "R8(Clone)", "GOLF(Clone)" }, System.Array.ConvertAll(mgr.cars, c => c.name));
		// The two AIs stand side by side, 7.5 either side of the centre at -30, and the hero
		// stands behind on the left at -40.
		Assert.Equal(new Vector3(-7.5f, 0f, -30f), mgr.cars[0].transform.position);
		Assert.Equal(new Vector3(7.5f, 0f, -30f), mgr.cars[1].transform.position);
		Assert.Equal(new Vector3(-7.5f, 0f, -40f), mgr.racer.transform.position);
		Assert.Equal(Color.blue, mgr.cars[1].transform.Find("Body").GetComponent<Renderer>().material.color);
		Assert.Same(mgr.cars[1].register, mgr.registers[1]);
		Assert.Same(ui, mgr.racer.userInput);
		Assert.Equal(RaceStatus.Idle, mgr.Status);
		// During the preview the game runs at a tenth of normal speed, and 0.6 s later it is
		// frozen at zero.
		Assert.Equal(0.1f, Time.timeScale);
		Assert.Equal("Start(Clone)", LapFont());
		Assert.Equal(Vector2.one, mgr.roadDirectionMat.mainTextureScale);
		EngineHost.Run(0.6f);
		Assert.Equal(0f, Time.timeScale);

		Start(1);	// C02 runs the road the other way
		Assert.Equal("WayPointsReverse", mgr.WayPoints[0].transform.parent.name);
		Assert.True(mgr.Resource.lapPlaneReverse.activeSelf);
		Assert.False(mgr.Resource.lapPlane.activeSelf);
		// A reversed road mirrors the direction texture horizontally.
		Assert.Equal(new Vector2(-1f, 1f), mgr.roadDirectionMat.mainTextureScale);

		// Race mode is static, so it holds for the Start below; the GameTest constructor sets it
		// back to career for the next test.
		RaceConfig.raceMode = "quick";
		Start(0);	// Q01: one AI, one lap on S05
		Assert.Equal("RaceScene_S05", Application.loadedLevelName);
		Assert.Equal(new[] { "AI_08", "Hero" }, System.Array.ConvertAll(mgr.cars, c => c.register.vehicle.name));
		Assert.Equal(1, RaceManager.levelConfig.circles);
	}

	[Fact]
	public void RaceGoesFromPreviewThroughLapsToTheFinish()
	{
		Start(0);
		SoundController sound = mgr.sound;
		Assert.True(sound.musicSource.isPlaying);
		// The preview must last 6 to 6.1 s of real time before the countdown sound is playing.
		Assert.InRange(Until(RaceStatus.Ready), 6f, 6.1f);
		Assert.Same(sound.toolSounds[(int)SoundController.SoundType.COUNT_DOWN], sound.toolSource.clip);
		Assert.True(sound.toolSource.isPlaying);
		List<string> counts = new List<string>();
		float t0 = Time.realtimeSinceStartup;
		// The countdown runs with time frozen. Each distinct text is collected once, so a digit
		// that stays for many frames appears only once in counts.
		while (mgr.Status == RaceStatus.Ready)
		{
			Assert.Equal(0f, Time.timeScale);
			EngineHost.Step();
			if (ui.txtCountDown.gameObject.activeSelf && !counts.Contains(ui.txtCountDown.text)) counts.Add(ui.txtCountDown.text);
		}
		Assert.InRange(Time.realtimeSinceStartup - t0, 3f, 3.1f);
		Assert.Equal(new[] { "3", "2", "1" }, counts);
		Assert.Equal(RaceStatus.Racing, mgr.Status);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(ui.racingWindow.activeSelf);
		Assert.False(ui.txtCountDown.gameObject.activeSelf);
		Assert.Equal("1/2", ui.txtLap.text);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

		// Coin0 is hidden by hand. It must stay hidden for the rest of the first lap and come back
		// once the hero crosses into lap 2.
		GameObject coin = mgr.Resource.coinPointContainer.transform.Find("Coin0").gameObject;
		coin.SetActive(false);
		Drive(-20f, 1000f);
		Assert.Equal("Lap2(Clone)", LapFont());
		Assert.False(coin.activeSelf);
		Drive(1000f, Lap + 10f);
		// The register counts finished laps from zero while the HUD shows the lap in progress, so
		// currentLap 1 reads "2/2".
		Assert.Equal(1, mgr.racer.register.currentLap);
		Assert.Equal("2/2", ui.txtLap.text);
		Assert.True(coin.activeSelf);
		Drive(Lap + 10f, 2f * Lap - 500f);
		// 500 units before the end of the last lap the banner already shows the finish.
		Assert.Equal("Finish(Clone)", LapFont());
		Drive(2f * Lap - 500f, 2f * Lap + 10f);

		Assert.Equal(RaceStatus.Stoped, mgr.Status);
		Assert.True(mgr.racer.register.finished);
		Assert.False(sound.musicSource.isPlaying);
		Assert.True(ui.finishedWindow.activeSelf);
		// The screen stays awake for at least 29 s after the finish and returns to the system
		// setting by about 30 s.
		EngineHost.Run(29f);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		EngineHost.Run(1.1f);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
	}

	[Fact]
	public void StandingsPutFinishedCarsByTimeAheadOfTheRestByDistanceLeft()
	{
		Start(0);
		Until(RaceStatus.Racing);
		WMCar ai0 = mgr.cars[0], ai1 = mgr.cars[1], hero = mgr.racer;
		// After these drives ai0 is at 600, the hero at 400 and ai1 at 200. The registers sort as
		// ai0, hero, ai1, and the standings listed as ai0, ai1, hero read 0, 2, 1, with 0 meaning
		// first.
		Drive(ai0, -20f, 600f);
		Drive(ai1, -20f, 200f);
		Drive(hero, -20f, 400f);
		// Standings refresh on an interval, and stepping 0.31 s lets at least one refresh pass.
		EngineHost.Step(0.31f);
		Assert.Equal(new[] { ai0, hero, ai1 }, System.Array.ConvertAll(mgr.registers, r => System.Array.Find(mgr.cars, c => c.register == r)));
		Assert.Equal(new[] { 0, 2, 1 }, new[] { ai0.register.standing, ai1.register.standing, hero.register.standing });
		Assert.Equal("num_speed_3", ai1.GetComponentInChildren<UISprite>().spriteName);

		// A finished car goes ahead of every unfinished one whatever its distance. Here ai1 moves
		// from third to first, and its sprite changes from place 3 to place 1.
		ai1.register.finished = true;
		ai1.register.totalTime = 90f;
		EngineHost.Step(0.01f);
		Assert.Equal(2, ai1.register.standing);	// not before 0.3 s
		EngineHost.Step(0.3f);
		Assert.Equal(0, ai1.register.standing);
		Assert.Equal("num_speed_1", ai1.GetComponentInChildren<UISprite>().spriteName);

		// Between finished cars the lower total time wins: the hero at 80 s beats ai1 at 90 s, and
		// the unfinished ai0 drops to third.
		hero.register.finished = true;
		hero.register.totalTime = 80f;
		EngineHost.Step(0.31f);
		Assert.Equal(new[] { 2, 1, 0 }, new[] { ai0.register.standing, ai1.register.standing, hero.register.standing });
	}

	[Fact]
	public void PauseWindowContinuesRestartsSetsAndQuits()
	{
		Start(0);
		Until(RaceStatus.Racing);
		// Pausing freezes time, hides the racing HUD, stops the music and lets the screen sleep.
		// After one frame, Continue reverses all of it and the pause dialog is gone.
		Ui.Click(ui.btnPause);
		Assert.Equal(RaceStatus.Paused, mgr.Status);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(ui.racingWindow.activeSelf);
		Assert.False(mgr.sound.musicSource.isPlaying);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		EventListen2DialogPause dialog = ui.GetComponentInChildren<EventListen2DialogPause>();
		Ui.Click(dialog.btnContinue);
		EngineHost.Step();
		Assert.Equal(RaceStatus.Racing, mgr.Status);
		Assert.Null(ui.GetComponentInChildren<EventListen2DialogPause>());
		Assert.True(mgr.sound.musicSource.isPlaying);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

		Ui.Click(ui.btnPause);
		// Escape on the pause dialog acts like Continue.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.Equal(RaceStatus.Racing, mgr.Status);

		GameObject nitro = mgr.Resource.nitroPointContainer.transform.Find("Nitro1").gameObject;
		// Nitro1 is eaten before the restart so the test can see the restart bring it back,
		// together with the grid position and the lap count.
		mgr.Resource.nitroPointContainer.Eat(nitro);
		Assert.False(nitro.activeSelf);
		Drive(0f, 100f);
		Ui.Click(ui.btnPause);
		Ui.Click(ui.GetComponentInChildren<EventListen2DialogPause>().btnRestart);
		Assert.Equal(RaceStatus.Idle, mgr.Status);
		Assert.Equal(new Vector3(-7.5f, 0f, -40f), mgr.racer.transform.position);
		Assert.Equal(0, mgr.racer.register.currentLap);
		Assert.True(nitro.activeSelf);
		// After one start and one restart of C01, exactly one start event is expected.
		Assert.Equal(1, Calls("UMeng_StartLevel", "C01"));

		Ui.Click(ui.btnPause);
		// Setting closes the pause dialog and opens the settings window. Each toggle click flips
		// one saved setting, and the view toggle also takes the camera out of third view. Back
		// reopens the pause dialog.
		Ui.Click(ui.GetComponentInChildren<EventListen2DialogPause>().btnSetting);
		EngineHost.Step();
		Assert.True(ui.settingWindow.activeSelf);
		Assert.Null(ui.GetComponentInChildren<EventListen2DialogPause>());
		Assert.True(ui.toggleMusic.value);
		Ui.Click(ui.toggleMusic.gameObject);
		Ui.Click(ui.toggleSound.gameObject);
		Ui.Click(ui.toggleView.gameObject);
		Ui.Click(ui.toggleControl.gameObject);
		Assert.Equal(new[] { 0, 0, 1, 0 }, new[] { GameSettings.MusicSwitch, GameSettings.SoundSwitch, GameSettings.ViewIndex, GameSettings.ControlWay });
		Assert.False(ui.toggleMusic.value);
		Assert.False(mgr.carCamera.IsThirdView);
		Ui.Click(ui.btnSettingBack);
		Assert.False(ui.settingWindow.activeSelf);
		dialog = ui.GetComponentInChildren<EventListen2DialogPause>();
		Assert.NotNull(dialog);

		// Quit counts as a failed level, loads the main scene, and restores normal time and the
		// system sleep setting.
		Ui.Click(dialog.btnQuit);
		Assert.Equal(1, Calls("UMeng_FailLevel", "C01"));
		EngineHost.Step();
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
	}

	[Fact]
	public void CameraFollowsAndKeepsTheChosenView()
	{
		// View 1 is chosen before the level starts and must carry into the race.
		GameSettings.ViewIndex = 1;
		Start(0);
		Until(RaceStatus.Ready);
		Transform cam = mgr.carCamera.myTransform, hero = mgr.racer.carTransform;
		// The camera sits 6 units behind and 2.5 above the hero. After the hero jumps 10 units
		// ahead, the camera must catch up to within 0.01 in 1.5 s, even while time is frozen in
		// Ready.
		Assert.Equal(hero.position - hero.forward * 6f + Vector3.up * 2.5f, cam.position);
		hero.position += hero.forward * 10f;
		EngineHost.Run(1.5f);
		Assert.True(Vector3.Distance(hero.position - hero.forward * 6f + Vector3.up * 2.5f, cam.position) < 0.01f);
		Until(RaceStatus.Racing);
		Assert.False(mgr.carCamera.IsThirdView);
		// The view button alternates, saving 0 for the third-person view and 1 for the other one
		// back into the settings.
		Ui.Click(ui.btnView);
		Assert.True(mgr.carCamera.IsThirdView);
		Assert.Equal(0, GameSettings.ViewIndex);
		Ui.Click(ui.btnView);
		Assert.Equal(1, GameSettings.ViewIndex);
	}

	[Fact]
	public void FinishWindowSavesBestResultsRewardsAndPasses()
	{
		Start(0);
		Until(RaceStatus.Racing);
		Drive(-20f, 2f * Lap + 10f);
		RaceRegister hero = mgr.racer.register;
		Assert.Equal("Hero", ui.txtStandingNames[0].text);
		Assert.Equal(Utils.convertTime2String(hero.totalTime), ui.txtStandingTimes[0].text);
		// Both AIs must finish after the hero, and each AI time must appear somewhere in the
		// standings times.
		for (int i = 1; i < 3; i++)
		{
			RaceRegister ai = mgr.registers[i];
			Assert.True(ai.finished);
			Assert.True(ai.totalTime > hero.totalTime);
			Assert.Contains(Utils.convertTime2String(ai.totalTime), System.Array.ConvertAll(ui.txtStandingTimes, l => l.text));
		}
		// After the finish the hero is driven automatically and moves more than 5 units in 2 s.
		Assert.True(mgr.racer.autoDrive);
		Vector3 line = mgr.racer.carTransform.position;
		EngineHost.Run(2f);
		Assert.True(Vector3.Distance(line, mgr.racer.carTransform.position) > 5f);	// drives on by itself
		Assert.Equal(1, PlayerPrefs.GetInt("C01_RANK"));
		float record = PlayerPrefs.GetFloat("C01_RECORD");
		Assert.Equal(hero.totalTime, record);
		Assert.Equal(4000, PayConstant.CoinBank);	// first place and the new record
		Assert.Equal("4000", ui.txtCoins.text);
		Assert.Equal(1, PlayerPrefs.GetInt("pass_level_count"));
		Assert.Equal(1, Calls("UMeng_FinishLevel", "C01"));
		foreach (string e in new[] { "Race_1_Pass", "Race_1_1", "Race_1_Cup1" }) Assert.Equal(1, Calls("UMeng_OnEvent", "Pass", e));
		Assert.Equal(1, Calls("UMeng_OnEvent", "Step", "17-End_Race"));

		// again, slower and last: the best rank and time stay, the third place reward is added
		Start(0);
		Until(RaceStatus.Racing);
		// Both AIs are marked finished in 1 s, and 20 s pass before the hero leaves the grid, so
		// the hero ends third and slower than the record. The bank grows from 4000 to 5000, while
		// the pass count and the pass event are not repeated.
		foreach (WMCar ai in new[] { mgr.cars[0], mgr.cars[1] }) { ai.register.finished = true; ai.register.totalTime = 1f; }
		EngineHost.Run(20f, 0.5f);
		Drive(-20f, 2f * Lap + 10f);
		Assert.Equal("Hero", ui.txtStandingNames[2].text);
		Assert.Equal(1, PlayerPrefs.GetInt("C01_RANK"));
		Assert.Equal(record, PlayerPrefs.GetFloat("C01_RECORD"));
		Assert.Equal(5000, PayConstant.CoinBank);
		Assert.Equal(1, PlayerPrefs.GetInt("pass_level_count"));
		Assert.Equal(1, Calls("UMeng_OnEvent", "Pass", "Race_1_Pass"));
		Assert.Equal(1, Calls("UMeng_OnEvent", "Pass", "Race_1_Cup3"));
	}

	[Fact]
	public void TimeRaceOverItsTimeFails()
	{
		Start(1);	// C02: alone, copper within 100 s
		Until(RaceStatus.Racing);
		// 100 s pass before the drive begins, so the run ends over the limit. The level counts as
		// failed, nothing is saved as passed, and C02_PASS stays absent and reads as the -1
		// default.
		EngineHost.Run(100f, 0.5f);
		Drive(-20f, 2f * Lap + 10f);
		Assert.Equal(RaceStatus.Stoped, mgr.Status);
		Assert.Equal(1, Calls("UMeng_FailLevel", "C02"));
		Assert.Equal(0, Calls("UMeng_FinishLevel", "C02"));
		Assert.Equal(0, PlayerPrefs.GetInt("pass_level_count"));
		Assert.Equal(-1, PlayerPrefs.GetInt("C02_PASS", -1));
		Assert.Equal(5500, PayConstant.CoinBank);
	}

	[Fact]
	public void HudDrivesTheHeroByButtonsOrTilt()
	{
		Start(0);
		Until(RaceStatus.Racing);
		// Presses go straight to each button's listener. While pressed, left steers -1 and right
		// steers 1.
		UIEventListener.Get(ui.btnAccel).onPress(ui.btnAccel, true);
		UIEventListener.Get(ui.btnLeft).onPress(ui.btnLeft, true);
		Assert.True(ui.AccelKey);
		Assert.Equal(-1f, ui.CarSteer);
		UIEventListener.Get(ui.btnLeft).onPress(ui.btnLeft, false);
		UIEventListener.Get(ui.btnRight).onPress(ui.btnRight, true);
		UIEventListener.Get(ui.btnBrake).onPress(ui.btnBrake, true);
		Assert.Equal(1f, ui.CarSteer);
		Assert.True(ui.BrakeKey);
		UIEventListener.Get(ui.btnHandBrake).onPress(ui.btnHandBrake, true);
		Assert.True(ui.HandBrake);
		UIEventListener.Get(ui.btnHandBrake).onPress(ui.btnHandBrake, false);
		Assert.False(ui.HandBrake);
		EngineHost.Tilt(new Vector3(-0.25f, 0f, 0f));
		EngineHost.Step();
		Assert.Equal(1f, ui.CarSteer);	// tilt ignored when steering by keys

		// The nitro store is filled before the button is clicked. Firing sets carNitro and sends
		// one Visit event with label N2.
		mgr.racer.nitro = 31f;
		Ui.Click(ui.btnNitro);
		Assert.True(mgr.racer.carNitro);
		Assert.Equal(1, Calls("UMeng_OnEvent", "Visit", "N2"));

		// The control way is read when play continues, so switching to gravity hides the steering
		// buttons. The tilt of -0.25 set earlier then reads as steering -0.5, and 0.9 reads as the
		// full 1.
		GameSettings.ControlWay = (int)GameSettings.ControlWayEnum.GRAVITY;
		Ui.Click(ui.btnPause);
		Ui.Click(ui.GetComponentInChildren<EventListen2DialogPause>().btnContinue);
		Assert.False(ui.btnLeft.activeSelf);
		EngineHost.Step();
		Assert.Equal(-0.5f, ui.CarSteer);
		EngineHost.Tilt(new Vector3(0.9f, 0f, 0f));
		EngineHost.Step();
		Assert.Equal(1f, ui.CarSteer);
	}

	[Fact]
	public void PickupsHideAndComeBack()
	{
		Start(0);
		Transform nitros = mgr.Resource.nitroPointContainer.transform, coins = mgr.Resource.coinPointContainer.transform;
		// Eating Nitro0 hides only that one. A new lap brings back hidden coins but not eaten
		// nitros, and only Reset restores the nitros.
		mgr.Resource.nitroPointContainer.Eat(nitros.Find("Nitro0").gameObject);
		coins.Find("Coin2").gameObject.SetActive(false);
		Assert.Equal(new[] { false, true, true }, new[] { nitros.Find("Nitro0").gameObject.activeSelf, nitros.Find("Nitro1").gameObject.activeSelf, nitros.Find("Nitro2").gameObject.activeSelf });
		mgr.Resource.NewLap();
		Assert.True(coins.Find("Coin2").gameObject.activeSelf);
		Assert.False(nitros.Find("Nitro0").gameObject.activeSelf);
		mgr.Resource.Reset();
		Assert.True(nitros.Find("Nitro0").gameObject.activeSelf);
	}

	[Fact]
	public void SoundsFollowTheSwitches()
	{
		// With both switches off before the level, the music and the countdown sound never start,
		// and skidding makes no sound.
		GameSettings.MusicSwitch = 0;
		GameSettings.SoundSwitch = 0;
		Start(0);
		SoundController s = mgr.sound;
		Assert.False(s.musicSource.isPlaying);
		Until(RaceStatus.Ready);
		Assert.False(s.toolSource.isPlaying);
		s.Skid(true, 1f);
		Assert.False(s.skidSource.isPlaying);

		GameSettings.MusicSwitch = GameSettings.SoundSwitch = 1;
		// Tool sounds are chosen by type: EAT_COIN plays toolSounds[2] and FIRE_NITRO plays
		// toolSounds[3].
		s.PlayToolSound(SoundController.SoundType.EAT_COIN);
		Assert.Same(s.toolSounds[2], s.toolSource.clip);
		s.PlayToolSound(SoundController.SoundType.FIRE_NITRO);
		Assert.Same(s.toolSounds[3], s.toolSource.clip);
		Assert.True(s.toolSource.isPlaying);
		// The skid sound plays only after a resume. After a pause it stays silent, even when
		// skidding at full volume.
		s.OnResumeGame();
		s.Skid(true, 0.5f);
		Assert.True(s.skidSource.isPlaying);
		Assert.Equal(0.5f, s.skidSource.volume);
		s.OnPauseGame();
		Assert.False(s.skidSource.isPlaying);
		s.Skid(true, 1f);
		Assert.False(s.skidSource.isPlaying);
	}
}
