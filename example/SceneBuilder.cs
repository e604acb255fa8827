using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part: the GameObjects that the scenes and prefabs of the game would hold (art is
/// blank), registered with the engine stand-in, and the start of a level as the car select screen
/// would do it.
/// </summary>
public static class SceneBuilder
{
	// the road: waypoints on a circle, waypoint 0 at the origin facing +z, turning right
	public const int WAYPOINTS = 12;
	public const float ROAD_RADIUS = 300f;
	public const float WAYPOINT_WIDE = 20f;
	public const int NITROS = 3;
	public const int COINS = 5;
	public const int LAYER_ROAD = 8;
	public const int LAYER_NITRO = 12;
	public const int LAYER_COIN = 13;

	public static readonly string[] CARS = { "GOLF", "R8", "FERRARI458", "LAMBORGHINI", "MUSTANG", "AGERA", "BUGATTI" };
	public static readonly string[] LAP_FONTS = { "Prefab/Font/Start", "Prefab/Font/Lap2", "Prefab/Font/Lap3", "Prefab/Font/Finish" };
	public static readonly string[] MUSICS = { "Sounds/race_music_HuanXing", "Sounds/race_music_SiChuan" };

	static GameObject raceSound, raceCamera, raceManager;

	/// <summary>
	/// Registers every scene (main, loading, each road) and every prefab and asset they load.
	/// Call it after EngineHost.Reset.
	/// </summary>
	public static void Build()
	{
		foreach (string car in CARS) CarPrefab(car);
		foreach (string font in LAP_FONTS) EngineHost.Prefab(font);
		foreach (string music in MUSICS) EngineHost.AddAsset(music, new AudioClip());
		raceSound = SoundPrefab();
		raceCamera = CameraPrefab();
		raceManager = ManagerPrefab();
		EngineHost.AddScene(Constant.SCENE_NAME_MAIN, MainScene);
		EngineHost.AddScene(Constant.SCENE_NAME_LOADING, LoadingScene);
		foreach (string road in RaceConfig.ROAD_NAMES) EngineHost.AddScene(road, RoadScene);
	}

	/// <summary>
	/// Opens the main scene (the game's start-up), selects the level of the race mode as the map
	/// screen does, starts it with RaceManager.StartLevel as the car select screen does, and runs
	/// frames until the race scene is loaded. Answers the race manager.
	/// </summary>
	public static RaceManager StartLevel(int level)
	{
		Application.LoadLevel(Constant.SCENE_NAME_MAIN);
		EngineHost.Step();
		PayLogic.SetCurrentLevelIndex(RaceConfig.raceMode, level);
		LevelInfo info = RaceConfig.GetLevelInfo(level, RaceConfig.raceMode);
		RaceManager.StartLevel(level, HeroVehicle(info.CarId), info.PositionHero);
		string road = RaceConfig.LEVELS[level].roadName;
		for (int i = 0; i < 10 && Application.loadedLevelName != road; i++) EngineHost.Step();
		return RaceManager.instance;
	}

	/// <summary>
	/// The player's vehicle as the car select screen makes it: the saved hero name and icon on that car.
	/// </summary>
	public static RaceConfig.VehicleInfo HeroVehicle(string carId)
	{
		return new RaceConfig.VehicleInfo("Hero", PlayerPrefs.GetString(Constant.KEY_HERO_NAME, Constant.VAL_HERO_NAME_DEFAULT),
			PlayerPrefs.GetString(Constant.KEY_HERO_ICON, Constant.VAL_HERO_ICON_DEFAULT), carId,
			new CarPaintInfo(Color.white, 0, 0, 0), new EngineData(180, 7, 30));
	}

	// scenes =========================
	static void MainScene()
	{
		GameObject root = new GameObject("UIRoot");
		root.SetActive(false);
		root.tag = "UIRoot";
		root.layer = 5;
		Child("Camera", root).AddComponent<Camera>();
		root.AddComponent<EventListen2Main>();
		root.SetActive(true);
	}

	static void LoadingScene()
	{
		new GameObject("Loading").AddComponent<EventListen2Loading>();
	}

	// The road scene: waypoints both ways, lap planes, pickups, the road and its RaceResource
	// (activated last, since its Awake starts the race).
	static void RoadScene()
	{
		GameObject road = new GameObject("Road");
		road.layer = LAYER_ROAD;
		road.AddComponent<Renderer>().material = raceManager.GetComponent<RaceManager>().roadDirectionMat;

		Transform forward = Waypoints("WayPoints", false);
		Transform reverse = Waypoints("WayPointsReverse", true);
		GameObject lapPlane = LapPlane("LapPlane", 0f);
		GameObject lapPlaneReverse = LapPlane("LapPlaneReverse", 180f);

		GameObject nitros = new GameObject("NitroPoints");
		for (int i = 0; i < NITROS; i++) Pickup("Nitro" + i, nitros, LAYER_NITRO, 80f + 200f * i).AddComponent<NitroPointItem>();
		GameObject coins = new GameObject("CoinPoints");
		for (int i = 0; i < COINS; i++) Pickup("Coin" + i, coins, LAYER_COIN, 50f + 120f * i);

		GameObject go = new GameObject("RaceResource");
		go.SetActive(false);
		RaceResource res = go.AddComponent<RaceResource>();
		res.waypointContainer = forward;
		res.waypointContainerReverse = reverse;
		res.nitroPointContainer = nitros.AddComponent<NitroPointManager>();
		res.coinPointContainer = coins.AddComponent<CoinPointManager>();
		res.lapPlane = lapPlane;
		res.lapPlaneReverse = lapPlaneReverse;
		res.mapTexture = new Texture();
		res.raceManager = raceManager;
		res.raceCamera = raceCamera;
		res.raceSound = raceSound;
		go.SetActive(true);
	}

	/// <summary>
	/// The point of the forward loop that far along the circle from the start (negative: behind
	/// it), and the way the road runs there. The waypoints lie on it, WAYPOINTS evenly apart.
	/// </summary>
	public static Vector3 RoadPoint(float distance)
	{
		double a = distance / ROAD_RADIUS;
		return new Vector3(ROAD_RADIUS * (1f - (float)System.Math.Cos(a)), 0f, ROAD_RADIUS * (float)System.Math.Sin(a));
	}

	public static Quaternion RoadRotation(float distance)
	{
		return Quaternion.Euler(0f, distance / ROAD_RADIUS * 180f / (float)System.Math.PI, 0f);
	}

	public static float Circumference
	{
		get { return 2f * (float)System.Math.PI * ROAD_RADIUS; }
	}

	// Children named by number, added in text order ("0", "1", "10", "11", "2"...) as a scene
	// lists them. The reverse loop runs the same points the other way.
	static Transform Waypoints(string name, bool reverse)
	{
		GameObject container = new GameObject(name);
		container.AddComponent<WayPointManager>();
		List<string> names = new List<string>();
		for (int i = 0; i < WAYPOINTS; i++) names.Add(i.ToString());
		names.Sort(string.CompareOrdinal);
		foreach (string n in names)
		{
			int i = int.Parse(n);
			float d = Circumference * (reverse ? -i : i) / WAYPOINTS;
			GameObject wp = Child(n, container);
			wp.transform.position = RoadPoint(d);
			wp.transform.rotation = RoadRotation(d) * Quaternion.Euler(0f, reverse ? 180f : 0f, 0f);
			WayPointItem item = wp.AddComponent<WayPointItem>();
			item.LeftWide = WAYPOINT_WIDE;
			item.RightWide = WAYPOINT_WIDE;
		}
		container.SetActive(false);
		return container.transform;
	}

	static GameObject LapPlane(string name, float yaw)
	{
		GameObject go = new GameObject(name);
		go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		go.SetActive(false);
		return go;
	}

	// A pickup on the forward loop, that far along it from the start.
	static GameObject Pickup(string name, GameObject container, int layer, float distance)
	{
		GameObject go = Child(name, container);
		go.layer = layer;
		go.transform.position = RoadPoint(distance) + Vector3.up * 0.5f;
		go.AddComponent<Collider>();
		go.AddComponent<Renderer>();
		return go;
	}

	// prefabs ========================
	// A car: a painted body, four wheels with renderers (radius 0.35) and two nitro exhausts.
	static void CarPrefab(string name)
	{
		GameObject car = EngineHost.Prefab("Prefab/Car/" + name);
		GameObject body = Child("Body", car);
		body.AddComponent<Renderer>().material = new Material();
		body.GetComponent<Renderer>().localBounds = new Bounds(new Vector3(0f, 0.7f, 0f), new Vector3(1.8f, 1.2f, 4.2f));
		string[] wheels = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };
		for (int i = 0; i < 4; i++)
		{
			GameObject wheel = Child(wheels[i], car);
			wheel.transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.35f, i < 2 ? 1.3f : -1.3f);
			Renderer r = wheel.AddComponent<Renderer>();
			r.material = new Material();
			r.localBounds = new Bounds(Vector3.zero, new Vector3(0.25f, 0.7f, 0.7f));
		}
		Child("Nitro1", car).transform.localPosition = new Vector3(-0.4f, 0.4f, -2.1f);
		Child("Nitro2", car).transform.localPosition = new Vector3(0.4f, 0.4f, -2.1f);
	}

	static GameObject SoundPrefab()
	{
		GameObject go = EngineHost.Prefab("Prefab/Race/RaceSound");
		SoundController sound = go.AddComponent<SoundController>();
		sound.musicSource = Child("Music", go).AddComponent<AudioSource>();
		sound.toolSource = Child("Tool", go).AddComponent<AudioSource>();
		sound.skidSource = Child("Skid", go).AddComponent<AudioSource>();
		sound.toolSounds = new AudioClip[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
		return go;
	}

	static GameObject CameraPrefab()
	{
		GameObject go = EngineHost.Prefab("Prefab/Race/RaceCamera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		go.AddComponent<CarCamera>();
		return go;
	}

	static GameObject ManagerPrefab()
	{
		GameObject go = EngineHost.Prefab("Prefab/Race/RaceManager");
		RaceManager mgr = go.AddComponent<RaceManager>();
		GameObject skid = EngineHost.Prefab("Prefab/Race/SkidMarks");
		skid.AddComponent<Skidmarks>();
		Child("Smoke", skid).AddComponent<ParticleEmitter>();
		mgr.hSkidMarks = skid;
		mgr.crashEmitter = EngineHost.Prefab("Prefab/Race/CrashEmitter");
		mgr.crashEmitter.AddComponent<ParticleEmitter>();
		mgr.nitroParticle = EngineHost.Prefab("Prefab/Race/NitroParticle");
		mgr.nitroParticle.AddComponent<ParticleEmitter>();
		mgr.nitroParticle.SetActive(false);	// the flames and rings show only when the car says
		mgr.racerStanding = EngineHost.Prefab("Prefab/Race/RacerStanding");
		Child("Number", mgr.racerStanding).AddComponent<UISprite>();
		mgr.nitroRings = EngineHost.Prefab("Prefab/Race/NitroRings");
		mgr.nitroRings.AddComponent<ParticleEmitter>();
		mgr.nitroRings.SetActive(false);
		mgr.prefabRaceUI = RaceUIPrefab();
		mgr.roadDirectionMat = new Material();
		return go;
	}

	// The race UI: countdown, HUD, settings window and finish window (four standing rows), and
	// the pause dialog prefab it opens.
	static GameObject RaceUIPrefab()
	{
		GameObject go = EngineHost.Prefab("Prefab/UI/RaceUI");
		RaceUIBase ui = go.AddComponent<RaceUIBase>();
		ui.txtCountDown = Label("CountDown", go);
		ui.racingWindow = Child("Racing", go);
		ui.btnPause = Child("BtnPause", ui.racingWindow);
		ui.btnNitro = Child("BtnNitro", ui.racingWindow);
		ui.btnView = Child("BtnView", ui.racingWindow);
		ui.btnLeft = Child("BtnLeft", ui.racingWindow);
		ui.btnRight = Child("BtnRight", ui.racingWindow);
		ui.btnAccel = Child("BtnAccel", ui.racingWindow);
		ui.btnBrake = Child("BtnBrake", ui.racingWindow);
		ui.btnHandBrake = Child("BtnHandBrake", ui.racingWindow);
		ui.txtLap = Label("Lap", ui.racingWindow);
		ui.settingWindow = Child("Setting", go);
		ui.toggleMusic = Child("ToggleMusic", ui.settingWindow).AddComponent<UIToggle>();
		ui.toggleSound = Child("ToggleSound", ui.settingWindow).AddComponent<UIToggle>();
		ui.toggleView = Child("ToggleView", ui.settingWindow).AddComponent<UIToggle>();
		ui.toggleControl = Child("ToggleControl", ui.settingWindow).AddComponent<UIToggle>();
		ui.btnSettingBack = Child("BtnBack", ui.settingWindow);
		ui.finishedWindow = Child("Finished", go);
		ui.txtStandingNames = new UILabel[4];
		ui.txtStandingTimes = new UILabel[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject row = Child("Row" + i, ui.finishedWindow);
			ui.txtStandingNames[i] = Label("Name", row);
			ui.txtStandingTimes[i] = Label("Time", row);
		}
		ui.txtCoins = Label("Coins", ui.finishedWindow);

		GameObject pause = EngineHost.Prefab("Prefab/UI/DialogPause");
		EventListen2DialogPause dialog = pause.AddComponent<EventListen2DialogPause>();
		dialog.btnContinue = Child("BtnContinue", pause);
		dialog.btnRestart = Child("BtnRestart", pause);
		dialog.btnSetting = Child("BtnSetting", pause);
		dialog.btnQuit = Child("BtnQuit", pause);
		ui.prefabDialogPause = pause;
		return go;
	}

	// helpers ========================
	// A new object put under the parent at once (so under an asset it never wakes).
	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static UILabel Label(string name, GameObject parent)
	{
		return Child(name, parent).AddComponent<UILabel>();
	}
}
