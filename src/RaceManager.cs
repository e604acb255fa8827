/*
 * Runs one race scene. RaceResource calls Setup, which picks the forward or reverse waypoint set,
 * builds the waypoint chain, spawns the hero and AI cars on a two-column grid, attaches the UI and
 * enters the first status. Update then forwards each frame to the RaceStatusItem stored at the
 * current status's index. Those items call back here to stop or resume time, sort standings,
 * update the lap marker and switch status. Static fields carry the level, hero vehicle and grid
 * slot from StartLevel across the scene load into Setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Values 0 to 4 index statusItems directly, so their order must match SetupStatusItems; Invalid is
/// only the state before the first switch.
/// </summary>
public enum RaceStatus
{
	Invalid = -1,
	Idle = 0,
	Ready,
	Racing,
	Paused,
	Stoped
}

public class RaceManager : MonoBehaviour {
	private const int SPAWN_ROW_SPACE  = 10;
	private const float STANDING_UPDATE_INTERVAL = 0.3f;
		
	// class variables ===============================
	private static bool initalized;	
	public static RaceManager instance;
	public static RaceConfig levelConfig;
	public static RaceConfig.VehicleInfo heroVehicle;
	public static int heroPosition = 0;
	
	
	// effects ==================
	public GameObject hSkidMarks;
	public GameObject crashEmitter;	
	public GameObject nitroParticle;
	public GameObject racerStanding;
	public GameObject nitroRings;
	public GameObject prefabRaceUI;
	public Material roadDirectionMat;
	
	// member =========================
	private RaceResource res;	
	private WayPointItem[] waypoints;
	private float roadWidth;
	/// <summary>
	/// Full loop length, including the segment from the last waypoint back to the first.
	/// </summary>
	private float roadDistance;
	[HideInInspector] public CarCamera carCamera;	// 赛车镜头
	[HideInInspector] public SoundController sound;
	[HideInInspector] public RaceUI raceUI;
	// 赛车
	[HideInInspector] public WMCar[] cars;
	[HideInInspector] public RaceRegister[] registers;
	[HideInInspector] public WMCar_4 racer;
	// 道路起始点
	private Transform realStartPoint;
	private Transform realWaypointContainer;
	// 比赛状态. 最顺着走
	private RaceStatus prevStatus = RaceStatus.Invalid;
	private RaceStatus status = RaceStatus.Invalid;
	private RaceStatusItem[] statusItems;
	
	private int playerCount;
	private int roadLayer;
	// lap tick
	private GameObject lapPlaneObj;
	private GameObject lapFontObj; 
	private static readonly string[] lapsFont = new string[]{"Prefab/Font/Start", "Prefab/Font/Lap2", "Prefab/Font/Lap3", "Prefab/Font/Finish"};	
	private bool enableNeverSleepMode = false;
	private int currentLapPlaneIndex;
	/// <summary>
	/// Starts above STANDING_UPDATE_INTERVAL so the first UpdateStandings call sorts even when not
	/// forced.
	/// </summary>
	private float updateInterval = 2f;
	private const string MSG_PAUSE = "OnPauseGame";
	private const string MSG_RESUME = "OnResumeGame";
	// executor ========================================
	void Awake() {		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		instance = this;
		// 取得像素检测层 road
		roadLayer = 1 << LayerMask.NameToLayer("Road");
	}
	
	/// <summary>
	/// Order matters: CreateRacers reads the start point and roadWidth set by GetWayPoints, the
	/// preview item reads them in its constructor, and statusItems must exist before
	/// SwitchStatus(Idle) enters it.
	/// </summary>
	public void Setup(RaceResource res, SoundController sound) {
		this.res = res;
		this.sound = sound;
		// 相机对象
		GameObject camera = GameObject.FindWithTag("MainCamera");
		carCamera = camera.GetComponent<CarCamera>();
		carCamera.Setup(res);
		
		// 路挿点
		if(levelConfig.direction == RaceConfig.RoadDirection.Positive) {
			realWaypointContainer = res.waypointContainer;
			lapPlaneObj = res.lapPlane;
			roadDirectionMat.mainTextureScale = new Vector2(1,1);
		} else {
			realWaypointContainer = res.waypointContainerReverse;
			lapPlaneObj = res.lapPlaneReverse;
			roadDirectionMat.mainTextureScale = new Vector2(-1,1);
		}
		
		// gather waypoints 
		GetWayPoints();
		// 起始点
		realStartPoint = waypoints[0].t;
		
		// create vehicles 
		CreateRacers();
		
		// get race user interface
		RaceUIBase ui = this.gameObject.GetComponent<RaceUIBase>();
		if(ui == null)
		{
			GameObject obj = Instantiate(prefabRaceUI) as GameObject;
			ui = obj.GetComponent<RaceUIBase>();
		}
		racer.userInput = ui;
		raceUI = ui;
		raceUI.Setup(this);
		// setup after userInput settled
		SetupStatusItems();
		// This is the first switch, from Invalid, so no Leave runs and the preview item at index
		// Idle is entered.
		SwitchStatus(RaceStatus.Idle);
		
		// 首次进入赛车场景
		Constant.CheckFirstIntoRaceBeforeAnim();
		
		// create lap1 tick 
		lapPlaneObj.SetActive(true);
		lapFontObj = ShowLap(lapPlaneObj.transform, 0);
	}
	
	/// <summary>
	/// Each item sits at the index of the status it runs in and is given the status MoveStatusNext
	/// goes to: preview (Idle) to Ready, countdown to Racing, racing to Paused, paused to Stoped,
	/// stopped to Idle.
	/// </summary>
	void SetupStatusItems() {
		statusItems = new RaceStatusItem[5];
		int nextItem = 0;
		statusItems[nextItem++] = new RaceStatusPreview(this, RaceStatus.Ready);
		statusItems[nextItem++] = new RaceStatusCountDown(this, RaceStatus.Racing);
		statusItems[nextItem++] = new RaceStatusRaceing(this, RaceStatus.Paused);
		statusItems[nextItem++] = new RaceStatusPaused(this, RaceStatus.Stoped); 
		statusItems[nextItem++] = new RaceStatusStoped(this, RaceStatus.Idle);	
	}
	
	/// <summary>
	/// Distance accumulates from prev; the angle's sign comes from the cross product's y, so prev
	/// facing +z and item facing +x gives y = 1 and +90 degrees.
	/// </summary>
	void CaculateWaypointInformation(WayPointItem item, WayPointItem prev) {
		item.t = item.transform;
		item.distance = prev.distance + Vector3.Distance(item.t.position, prev.t.position);
		item.angle = Vector3.Angle(prev.t.forward, item.t.forward) * Mathf.Sign(Vector3.Cross(prev.t.forward, item.t.forward).y);
	}
	
	/// <summary>
	/// Waypoint 0 is measured last, against the final waypoint, so its distance becomes the loop
	/// length stored in roadDistance.
	/// </summary>
	void GetWayPoints() {
		// get gamobject.setactive is rencursion 
		realWaypointContainer.gameObject.SetActiveRecursively(true);
		waypoints = FillWaypoints();
		int length = waypoints.Length;
		waypoints[0].t = waypoints[0].transform;
		for(int i = 1 ; i < length ; ++i) {
			// cache the distance from start AND the angle between waypoint
			CaculateWaypointInformation(waypoints[i], waypoints[i - 1]);
		}
		
		// 最后一个与起始点之间的关系
		CaculateWaypointInformation(waypoints[0], waypoints[length - 1]);
		// 路宽
		roadWidth = waypoints[0].LeftWide + waypoints[0].RightWide;
		if(roadWidth > 30f) {
			roadWidth = 30f;
		}
		// 路径距离
		roadDistance = waypoints[0].distance;
		Debug.Log("roadWidth:" + roadWidth + ",distance:" + waypoints[0].distance);
	}
	
	/// <summary>
	/// Collects nested WayPointItems too and sorts them numerically, so "10" follows "9"; a name
	/// that is not an integer makes Convert.ToInt32 throw.
	/// </summary>
	WayPointItem[] FillWaypoints() {
		List<Component> li = new List<Component>(realWaypointContainer.GetComponentsInChildren(typeof(WayPointItem)));
		List<WayPointItem> cs = li.ConvertAll<WayPointItem>(delegate(Component c) {
			return (WayPointItem) c;
		});
		cs.Sort(delegate(WayPointItem a, WayPointItem b) {
			return System.Convert.ToInt32(a.name).CompareTo(System.Convert.ToInt32(b.name));
		});
		return cs.ToArray();
	}

	void  Update () {
		// status control
		statusItems[(int)status].Update();
	}
	
	void OnDestroy() {
		// leave game ui
		Time.timeScale = 1f;
		Application.targetFrameRate = -1;
		RestoreSleepMode();
		StopCoroutine("RestoreSleepModeAfterFinish");
	}
	
	// class methods
	public static void InitializeSystem() {
		if(!initalized) {
			RaceConfig.IntializeLevels();
			initalized = true;
		}
	}
	
	/// <summary>
	/// AIs fill the slots other than heroPosition in order: with 3 AIs and heroPosition 1, slots 0
	/// to 3 get AIs[0], hero, AIs[1], AIs[2]. Every car starts paused.
	/// </summary>
	void CreateRacers() {
		playerCount = GetPlayerCount();
		cars = new WMCar[playerCount];
		registers = new RaceRegister[playerCount];
		Vector3 spawn;
		Quaternion rotation = realStartPoint.rotation;
		RaceConfig.VehicleInfo vi;
		for(int i = 0 ; i < playerCount ; ++i) {
			spawn = GetStartPosition(playerCount, i);
			if(i == heroPosition) {
				vi = heroVehicle;
			} else if(i < heroPosition) {
				vi = levelConfig.AIs[i];
			} else {
				vi = levelConfig.AIs[i - 1];
			}
			cars[i] = CreateVehicle(i, vi, spawn, rotation, i != heroPosition, true);
			registers[i] = cars[i].register;
		}
		// The cast holds because CreateVehicle adds WMCar_4 only when isAI is false, which happens
		// only at heroPosition.
		racer = (WMCar_4)cars[heroPosition];
	}
	
	public WMCar GetWatchCar() {
		return racer;
	}
	
	/// <summary>
	/// Even indexes go left of the start line and odd ones right. With roadWidth 20, index 3 sits
	/// in row 1: 1 * 10 + 30 = 40 units back and 20 / 4 = 5 units right.
	/// </summary>
	Vector3 GetStartPosition(int players, int index) {
		int outside = (index % 2 > 0) ? 1 : -1;
		Vector3 onTheFloor = realStartPoint.position - (realStartPoint.forward * (index / 2 * SPAWN_ROW_SPACE + 30) - realStartPoint.right * outside * roadWidth / 4);
		onTheFloor.y += 5;
		// 碰撞点检测. 取一个射线向量
		RaycastHit hit;
		// Casts down from 5 units above the grid point against the Road layer only, placing the
		// car on the road surface; with no hit the unraised point is used.
		if(Physics.Raycast(onTheFloor, -Vector3.up, out hit, 100, roadLayer)) {
			return hit.point;
		} else {
			onTheFloor.y -= 5f;
			return onTheFloor;
		}
	}
	
	// create car
	public WMCar CreateVehicle(int id, RaceConfig.VehicleInfo info, Vector3 position, Quaternion rotation, bool isAI, bool paused) {
		GameObject obj = CarFacotry.CreateCar(info.nameVehicle, position, rotation);
		WMCar car = null;
		if(isAI)
			car = obj.AddComponent<WMCar_3>();
		else {
			car = obj.AddComponent<WMCar_4>();
		}
		// setup material info
		MaterialFactory.SetupForRace(obj, info.carPaintInfo, !isAI);
		car.Setup(id, info, this, isAI);
		
		if(paused) {
			car.OnPauseGame();
		}
		return car;
	}
	
	// other game methods
	public static int GetPlayerCount() {
		return levelConfig.GetAICount() + 1;
	}	
	
	/// <summary>
	/// Clamps the requested slot, e.g. 7 with 4 AIs becomes 4, before loading the road scene whose
	/// Setup reads these statics.
	/// </summary>
	public static void StartLevel(RaceConfig config, RaceConfig.VehicleInfo vehicle, int position) {
		levelConfig = config;
		heroVehicle = vehicle;
		// heroPosition may equal the AI count, the last grid slot.
		int aiCount = levelConfig.GetAICount();
		if(position < 0){
			heroPosition = 0;
		} else if(position > aiCount) {
			heroPosition = aiCount;
		} else heroPosition = position;
		
		Constant.LoadLevelByLoading(null, levelConfig.roadName);
	}
	
	public static void StartLevelInternal(RaceConfig config, RaceConfig.VehicleInfo vehicle, int position) {
		levelConfig = config;
		heroVehicle = vehicle;
		// 将英雄车载入，使用位置控制
		vehicle.isHero = true;
		
		int aiCount = levelConfig.GetAICount();
		if(position < 0){
			heroPosition = 0;
		} else if(position > aiCount) {
			heroPosition = aiCount;
		} else heroPosition = position;
		Application.LoadLevel(RaceConfig.ROAD_NAMES[(int)levelConfig.roadId]);
	}
	
	public static void StartLevel(int level, RaceConfig.VehicleInfo heroVehicle, int heroPosition) {
		if(level < 0 || level >= RaceConfig.LEVELS.Length) {
			Debug.Log("Not Invalid Level:" + level);
			return;
		}
		StartLevel(RaceConfig.LEVELS[level], heroVehicle, heroPosition);
	}
	
	public void SwitchCameraView() {
		GameSettings.ViewIndex = carCamera.IsThirdView ? (int)GameSettings.ViewIndexEnum.Near : (int)GameSettings.ViewIndexEnum.Far;
		carCamera.SwitchView();
	}
	
	public void SetCameraView(bool third) {
		carCamera.SetView(third);
	}
	
	/// <summary>
	/// Returns every car to its grid slot and replays the preview via Idle; if the status is
	/// already Idle the switch does nothing.
	/// </summary>
	public void RestartGame() {
		Quaternion rotation = realStartPoint.rotation;
		for(int i = 0 ; i < playerCount; i++) {
			cars[i].Reset(rotation, GetStartPosition(playerCount, i));
		}
		SwitchStatus(RaceStatus.Idle);
		// reset nitro and 
		res.Reset();
		StopCoroutine("RestoreSleepModeAfterFinish");
	}
	
	public void NewLap(int lap) {
		res.NewLap();
		raceUI.NewLap(lap);
		// 必应收集垃圾
		System.GC.Collect();
	}
	
	/// <summary>
	/// Screen sleep is restored 30 seconds later unless RestartGame or OnDestroy stops the
	/// coroutine first.
	/// </summary>
	public void Finished() {
		SwitchStatus(RaceStatus.Stoped);
		StartCoroutine("RestoreSleepModeAfterFinish");
	}
	
	IEnumerator RestoreSleepModeAfterFinish() {
		yield return new WaitForSeconds(30);
		Debug.Log("restore sleep mode after finish");
		RestoreSleepMode();
	}
	
	public void Pause() {
		SwitchStatus(RaceStatus.Paused);
	}
	
	public void Resume() {
		SwitchStatus(prevStatus);
	}
	
	public void StopTheTime() {
		Time.timeScale = 0f;
		sound.OnPauseGame();
		for(int i = 0 ; i < playerCount ; i++) {
			cars[i].OnPauseGame();
		}
	}
	
	public void ResumeTheTime() {
		Time.timeScale = 1;
		sound.OnResumeGame();
		for(int i = 0 ; i < playerCount ; i++) {
			cars[i].OnResumeGame();
		}
	}
	
	// 向场景中所有对象广播消息	
	void SendMessageAll(string msg) {
		Object[] objects = GameObject.FindObjectsOfType(typeof(GameObject));
		foreach(GameObject g in objects) {
			g.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Sorts at most every 0.3 s of scaled time unless forced. Time.deltaTime is 0 while timeScale
	/// is 0, which is why callers under stopped time pass force = true.
	/// </summary>
	public void UpdateStandings(bool force) {
		updateInterval += Time.deltaTime;
		if(force || updateInterval > STANDING_UPDATE_INTERVAL) {
			updateInterval = 0f;
			// 排序 
			for (int i = playerCount - 1 ; i > 0 ; i--) {
				for (int j = 0 ; j < i ; j++) {
					if (registers[j].Behind(registers[j+1])) {
						// swap 
						RaceRegister temp = registers[j];
						registers[j] = registers[j+1];
						registers[j+1] = temp;
					}
				}
				registers[i].standing = i;
			}
			registers[0].standing = 0;
		}
		Vector3 v = carCamera.myTransform.position;
		for(int i = 0 ; i < playerCount; i++) {
			if(cars[i] != null) {
				cars[i].UpdateStandingPlane(v);
			}
		}
	}
	
	// public properties
	public int PlayerCount {
		get {	return playerCount;		}
	}
	
	public RaceStatus Status {
		get {
			return status;
		}
	}
	
	public float RoadWidth {
		get {
			return roadWidth;
		}
	}
	
	public float RoadDistance {
		get {
			return roadDistance;
		}
	}
	
	public Transform StartPoint {
		get {
			return realStartPoint;
		}
	}	
	
	public WayPointItem[] WayPoints{
		get {
			return waypoints;
		}
	}
	
	public RaceResource Resource {
		get {
			return res;
		}
	}
	
	/// <summary>
	/// The same status does nothing. Otherwise Leave gets the new status and Enter gets the old
	/// one, and status already holds the new value during both.
	/// </summary>
	public void SwitchStatus(RaceStatus v) {
		if(status != v) {
			prevStatus = status;
			status = v;
			if(prevStatus != RaceStatus.Invalid) {
				statusItems[(int)prevStatus].Leave(v);
			}
			statusItems[(int)status].Enter(prevStatus);
		}
	}
	
	// screen helper
	public void ScreenNeverSleep() {
		if(!enableNeverSleepMode) {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;	
			enableNeverSleepMode = true;
		}
	}
	
	public void RestoreSleepMode() {
		if(enableNeverSleepMode) {
			enableNeverSleepMode = false;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;	
		}
	}
	
	// lap tick helper 
	public void UpdateLapPlane() {
		// Shows the next lap's marker early, once the hero has crossed the line this lap
		// (reachCounter 0) and is within 1000 units of the loop length.
		RaceRegister reg = racer.register;
		int currLap = reg.currentLap;
		if(reg.reachCounter == 0 && roadDistance - reg.currentDistance < 1000) {
			currLap++;
		}
		if(currentLapPlaneIndex != currLap) {
			currentLapPlaneIndex = currLap;
			if(lapFontObj != null) {
				DestroyObject(lapFontObj);
			}
			// Laps at or past circles show lapsFont[3]: with circles 2, nearing the end of the
			// second lap gives currLap 2 and the Finish marker.
			lapFontObj = ShowLap(lapPlaneObj.transform, currLap < levelConfig.circles ? currLap : 3);
		}
	}
	
	// class helper
	static GameObject ShowLap(Transform root, int lap) {
		GameObject laps = Resources.Load(lapsFont[lap]) as GameObject;
		GameObject obj = Instantiate(laps, root.position, root.rotation) as GameObject;
		obj.transform.parent = root;
		obj.layer = root.gameObject.layer;
		return obj;
	}
}
